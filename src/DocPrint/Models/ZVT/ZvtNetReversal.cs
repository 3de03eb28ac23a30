/*
 * Holds the terminal address, port and receipt number needed to reverse a card payment, each
 * marked as required for DataAnnotations validation.
 */
using System.ComponentModel.DataAnnotations;
using DocPrint.ZVT.ValidationRules;

namespace DocPrint.Models.ZVT
{
    public class ZvtNetReversal
    {
        [Required]
        [IPv4]
        [StringLength(15, MinimumLength = 7)]
        public string IpAddress { get; set; }

        /// <summary>
        /// The upper bound is 65535, the highest TCP port.
        /// </summary>
        [Required]
        [Range(1, 65535)]
        public int IpPort { get; set; }

        [Required]
        public string ReceiptNo { get; set; }
        

        public ZvtNetReversal(string ipAddress, int ipPort, string receiptNo)
        {
            IpAddress = ipAddress;
            IpPort = ipPort;
            ReceiptNo = receiptNo;
        }

        public ZvtNetReversal()
        {
        }
    }
}
