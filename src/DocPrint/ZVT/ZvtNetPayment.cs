/*
 * Holds the terminal address, port and amount for one card payment. Its validation attributes
 * require each value, limit the address to 7 to 15 characters and demand at least 1 cent.
 */
using System.ComponentModel.DataAnnotations;
using RalreTec.Models.ZVT.ValidationRules;

namespace DocPrint.ZVT
{
    public class ZvtNetPayment
    {
        [Required] 
        [StringLength(15, MinimumLength = 7)]
        public string IpAddress { get; set; }


        [Required]
        [Range(1, 65535)]
        public int IpPort { get; set; }

        [Required]
        [MinValue(minValue:1)]
        public int Cents { get; set; }
        

        public ZvtNetPayment(string ipAddress, int ipPort, int cents)
        {
            IpAddress = ipAddress;
            IpPort = ipPort;
            Cents = cents;
        }

        public ZvtNetPayment()
        {

        }
    }
}
