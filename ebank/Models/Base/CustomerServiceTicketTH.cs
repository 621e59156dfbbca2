/*
 * Represents one entry in a service ticket's history, with its text, status, agent, audit fields
 * and an optional attached file. For display it turns the file into an image source, reports
 * whether an attachment exists, and opens Url through a command. It also decides whether the entry
 * came from someone other than the signed-in user. Source and IsIncoming are recomputed on every
 * read, and IsIncoming resolves AppData from the app container each time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class CustomerServiceTicketTH
    {

        public long? CSRV_ServiceTicketTH_Id { get; set; }

        public long? CSRV_ServiceTicket_Id { get; set; }

        public string ServiceTicketTH_TransactionNumber { get; set; }

        public int? CSRV_TransactionType_Id { get; set; }

        public string CSRV_TransactionType_Name { get; set; }


        public int? CSRV_ServiceRequestStatusType_Id { get; set; }


        public string ServiceTicketTH_Detail { get; set; }


        public int? ServiceTicketTH_ShowToCustomer { get; set; }


        public int? CSRV_ServiceAgentCategory_Id { get; set; }


        public int? CSRV_CustomerServiceAgent_Id { get; set; }


        public string ServiceTicketTH_Origin { get; set; }


        public string ServiceTicketTH_AttentionStatus { get; set; }


        public int? User_Create { get; set; }


        public DateTime? Date_Create { get; set; }


        public int? User_Change { get; set; }


        public DateTime? Date_Chage { get; set; }


        public int? Active { get; set; }


        public byte[] RowVersionId { get; set; }

        public string Usuario_Nombre { get; set; }

        public string PERS_Entity_Name { get; set; }

        public string Formatted_DateTimeCreate { get; set; }

        public byte[] ServiceTicketTH_File { get; set; }

        public string ServiceTicketTH_FileName { get; set; }

        /// <summary>
        /// Returns null when there are no file bytes or when anything throws. A null file name is
        /// one such case: Path.GetExtension returns null and ToUpper fails. Extensions are
        /// upper-cased before matching, so "scan.pdf" gets the first font icon, "photo.jpeg" is
        /// streamed from the bytes, and "notes.txt" gets the second font icon.
        /// </summary>
        public ImageSource Source
        {
            get
            {
                try
                {
                    List<string> extensionImageArray = new List<string>() { ".PNG", ".JPG", ".JPEG", ".GIF", ".BMP" };
                    if (ServiceTicketTH_File == null) return null;

                    if (System.IO.Path.GetExtension(ServiceTicketTH_FileName).ToUpper() == ".PDF")
                    {
                        var source = new FontImageSource
                        {
                            FontFamily = "MaterialFontIcons",
                            Glyph = "\udb80\ude25",
                            Size = 22,
                            Color = Color.Black
                        };

                        return source;
                    }
                    else if (extensionImageArray.Any(x => x == Path.GetExtension(ServiceTicketTH_FileName).ToUpper()))
                    {
                        // The factory creates a new MemoryStream over the same bytes each time the
                        // image source is opened.
                        var source = ImageSource.FromStream(() => new MemoryStream(ServiceTicketTH_File));

                        return source;
                    }

                    return new FontImageSource
                    {
                        FontFamily = "MaterialFontIcons",
                        Glyph = "\udb80\ude14",
                        Size = 22,
                        Color = Color.Black
                    };
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds a fresh Source just to test it, so this is true whenever file bytes exist and no
        /// exception occurs, even for non-image files.
        /// </summary>
        public bool HasAttachement
        {
            get
            {
                return this.Source != null;
            }
        }

        /// <summary>
        /// Wires GetFileCommand to OpenFile; the command ignores any parameter it is given.
        /// </summary>
        public CustomerServiceTicketTH()
        {
            GetFileCommand = new Command(async () =>
            {
                await OpenFile();
            });
        }

        private async Task OpenFile()
        {
            await Xamarin.Essentials.Browser.OpenAsync(Url, BrowserLaunchMode.SystemPreferred);
        }

        public ICommand GetFileCommand { get; set; }

        /// <summary>
        /// Only code in this assembly can set it, and OpenFile passes it unchanged to the
        /// system-preferred browser.
        /// </summary>
        public string Url { get; internal set; }

        /// <summary>
        /// Compares the entry's user name with the signed-in user name after trimming and
        /// upper-casing both, treating nulls as empty. For example, " abc " against "ABC" counts as
        /// the same user and gives false, and two nulls also give false.
        /// </summary>
        public bool IsIncoming
        {
            get
            {
                var appData = App.Container.Resolve<AppData>();

                return (this.Usuario_Nombre?.ToUpper().Trim() ?? string.Empty) != (appData?.UserInfo?.UserName?.Trim()?.ToUpper() ?? string.Empty);
            }
        }
    }

}
