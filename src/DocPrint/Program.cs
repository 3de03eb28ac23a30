/*
 * Runs either as a batch job or as a window. With a file argument, it reads the file as UTF-8 JSON
 * holding a list of Document objects and handles each one by its FunctionName. PrintDocument
 * saves, rotates, orients and prints the PDF, and ECPayment runs a card payment. The input file is
 * deleted only after every entry succeeds. The first exception stops the loop and shows its
 * message in the VelrovioTools form; without arguments, that form opens with no message.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text;
using System.Windows.Forms;

namespace DocPrint
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.GetLength(0) > 0)
            {
                try
                {
                    string json;
                    using (var streamReader = new StreamReader(new FileStream(args[0], FileMode.Open, FileAccess.Read), Encoding.UTF8))
                    {
                        json = streamReader.ReadToEnd();
                    }
                    // Entries whose FunctionName matches neither branch are skipped without error.
                    List<Document> documents = JsonConvert.DeserializeObject<List<Document>>(json);
                    foreach (var document in documents)
                    {
                        if (document.FunctionName == "PrintDocument")
                        {
                            // Save must run first, because the path it returns is the file the
                            // next three steps read and rewrite.
                            var path = document.Save();                            
                            document.Rotate(path);
                            document.SetOrientation(path);
                            document.Print(path);
                           }
                        if (document.FunctionName == "ECPayment")
                        {

                            // Throwing here skips the remaining entries and leaves the input file
                            // on disk, since deletion happens only after the loop.
                            if (!document.Payment())
                                throw new InvalidOperationException("The card terminal declined the payment of " + document.Cents + " cents.");

                        }
                    }

                    if(File.Exists(args[0]))
                        {

                        File.Delete(args[0]);

                        }
                }
                catch (Exception exception)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new VelrovioTools(exception.Message));
                }
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new VelrovioTools());
            }


        }
    }
}
