/*
 * Carries one job read from JSON, either a PDF to print or a card payment to run. For printing,
 * Save decodes Base64 into c:\Temp\<PrinterName>\<DocumentName>.pdf and returns that path. Rotate
 * and SetOrientation then rewrite that file in place unless their setting is zero. Print reads the
 * file back, splits it into chunks of at most ten pages and sends each chunk to the named printer.
 * For a payment, Payment passes IpAddress, IpPort and Cents to a ZVTAccessGate and returns its
 * answer.
 */
using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Newtonsoft.Json;
using System.Collections.Generic;
using DocPrint.ZVT;
using Wiffzack.Devices.CardTerminals;


namespace DocPrint
{
    public class Document
    {
        public string FunctionName { get; set; }

        public string Base64 { get; set; }
        public string DocumentName { get; set; }
        public string PrinterName { get; set; }
        public int Rotation { get; set; }
        public Scaling Scaling { get; set; }
        public PageOrientation Orientation { get; set; }


        public string IpAddress { get; set; }
        public Int32 IpPort { get; set; }
        public Int32 Cents { get; set; }

        public string ReceiptNo { get; set; }

        public bool Marquee { get; set; }

        public string OutputLine1 { get; set; }
        public string OutputLine2 { get; set; }

        public string TextPosition1 { get; set; }
        public string TextPosition2 { get; set; }

        public float Height { get; set; }
        public float Width { get; set; }

        public string Port { get; set; }


       

        public string Save()
        {
            
            // The folder and the file path are resolved to full paths before the check. Segments
            // such as ..\ in PrinterName or DocumentName are collapsed, and a rooted PrinterName,
            // which makes Path.Combine drop c:\Temp\, is rejected by IsInsideFolder.
            string baseFolder = Path.GetFullPath(@"c:\Temp\");
            string folder = Path.GetFullPath(Path.Combine(@"c:\Temp\", PrinterName));
            string path = Path.GetFullPath(Path.Combine(@"c:\Temp\", PrinterName, DocumentName + @".pdf"));

            if (!IsInsideFolder(baseFolder, folder) || !IsInsideFolder(baseFolder, path))
                {
                throw new UnauthorizedAccessException("The document path lies outside of " + baseFolder);
                }

            if(!Directory.Exists(folder))
                {
                Directory.CreateDirectory(folder);
                }
            if(File.Exists(path))
                {
                // An older file with the same name is removed first, because the file is opened
                // below with FileMode.CreateNew, which fails if the file already exists.
                File.Delete(path);
                }

            // Invalid Base64 throws FormatException here, after the folder has been created but
            // before any file is written.
            byte[] pdfdata = Convert.FromBase64String(Base64);
            BinaryWriter Writer = new BinaryWriter(System.IO.File.Open(path, System.IO.FileMode.CreateNew));
            Writer.Write(pdfdata);
            Writer.Close();

            return path;
        }

        public void Rotate(string path)
        {

            // A Rotation of 0 leaves the file untouched. Any other value is set on every page, and
            // the file is saved back to the same path for Print to read.
            if (Rotation == 0)
                return;

            PdfDocument doc = PdfReader.Open(path);

            for(int i = 0;i < doc.PageCount;i++)
                 {
                doc.Pages[i].Rotate = this.Rotation;
                }

            doc.Save(path);
            doc.Dispose();

        }

        public void SetOrientation(string path)
        {
            // When Orientation holds its enum's zero value the file is left as is. Landscape maps
            // to PdfSharp's Landscape, and every other non-zero value maps to Portrait.
            if (Orientation == 0)
                return;

            PdfDocument doc = PdfReader.Open(path);

            for (int i = 0; i < doc.PageCount; i++)
            {
                doc.Pages[i].Orientation = Orientation == PageOrientation.Landscape ?  PdfSharp.PageOrientation.Landscape : PdfSharp.PageOrientation.Portrait;
            }

            doc.Save(path);
            doc.Dispose();
        }

        /// <summary>
        /// Pages are read from the saved file at path, so Rotate and SetOrientation changes on disk
        /// reach the printer.
        /// </summary>
        public bool Print(string path)
        {
            MemoryStream mStrm = new MemoryStream(File.ReadAllBytes(path));
            // Import mode lets the pages of this document be added to the new chunk documents
            // built below.
            PdfDocument pdfDoc = PdfReader.Open(mStrm, PdfDocumentOpenMode.Import);
            int Anzahl = pdfDoc.PageCount;

            path = path.Replace(".pdf", "");

            List<byte[]> docPartitions = new List<byte[]>();

            // Documents with more than ten pages are split into parts of up to ten pages, so 23
            // pages give parts of pages 1-10, 11-20 and 21-23. Documents with ten or fewer pages
            // are printed from the original bytes.
            if (Anzahl > 10)
            {
                int i = 1;
              
              
                
                while (i <= Anzahl)
                {
                    int j = 0;
                    PdfDocument outputDocument = new PdfDocument();
                    MemoryStream mStrmx = new MemoryStream();
                    // i counts pages from 1, so the page index is i-1. The inner loop ends after
                    // ten pages or at the last page.
                    while (j < 10 && i <= Anzahl)
                    {
                        
                        outputDocument.AddPage(pdfDoc.Pages[i-1]);
                        j++;
                        i++;
                        
                    }
                    outputDocument.Save(mStrmx, false);
                    
                    docPartitions.Add(mStrmx.ToArray());
                    outputDocument.Dispose();
                    
                    
                }

            }
            else
            {

                docPartitions.Add(mStrm.ToArray());
            }
            pdfDoc.Dispose();



            
            
            foreach (var partition in docPartitions)
                {
                Spire.Pdf.PdfDocument pdfSpire = new Spire.Pdf.PdfDocument();
               
                pdfSpire.LoadFromBytes(partition);
                pdfSpire.PrintSettings.PrinterName = PrinterName;
                
                // Any Scaling value not listed here leaves Spire's default page layout in place.
                switch (Scaling)
                {
                    case (Scaling.fit):
                        pdfSpire.PrintSettings.SelectSinglePageLayout(Spire.Pdf.Print.PdfSinglePageScalingMode.FitSize, false);
                        break;

                    case (Scaling.noscale):
                        pdfSpire.PrintSettings.SelectSinglePageLayout(Spire.Pdf.Print.PdfSinglePageScalingMode.ActualSize, false);
                        break;

                    case (Scaling.none):
                        pdfSpire.PrintSettings.SelectSinglePageLayout(Spire.Pdf.Print.PdfSinglePageScalingMode.ShrinkOversized, false);
                        break;
                   }

                    // Each partition becomes a separate print job on PrinterName.
                    pdfSpire.Print();
                    pdfSpire.Dispose();
               
              }


            // Failures surface as exceptions, so reaching this line means every partition's Print
            // call returned.
            return true;



        }
        public bool Payment()
        {

  
            ZvtNetPayment zvtNetPayment;
            zvtNetPayment = new ZvtNetPayment();

            zvtNetPayment.IpAddress = this.IpAddress;
            zvtNetPayment.IpPort = this.IpPort;
            zvtNetPayment.Cents = this.Cents;

            // The result is the boolean returned by ZVTAccessGate.doPayment for this address, port
            // and amount.
            if (!DoPayment(zvtNetPayment.IpAddress,zvtNetPayment.IpPort,zvtNetPayment.Cents))
                return false;

        
        
            return true;


        }

     


        private static bool IsInsideFolder(string baseFolder, string fullPath)
        {
            // A separator is appended so that c:\Temp\ does not match a sibling such as c:\Temp2\.
            // The comparison ignores case, as Windows paths do.
            string root = baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseFolder : baseFolder + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private static bool DoPayment(string ipAddress, int ipPort, int cents)
        {
            // A new gate is built for each payment with the given address and port, and cents is
            // passed through unchanged.
            ZVTAccessGate zvtAccessGate = new ZVTAccessGate(ipAddress, ipPort);
            return zvtAccessGate.doPayment(cents);



        }

      
    }

}
