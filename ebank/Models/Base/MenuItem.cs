/*
 * Describes one menu entry; Icon derives a glyph string from the hex text in
 * ERP_MenuItem_CustomIcon and caches it, and BoolIsNewIndicator exposes the integer flag as a bool
 * that is true only for 1.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class MenuItem
    {
        public Int32 APP_ERP_MenuItem_Id { get; set; }
        public string ERP_MenuItem_MenuCategory { get; set; }
        public string PageName { get; set; }
        public string Title { get; set; }
        public string ERP_MenuItem_Obs { get; set; }
        public string ERP_MenuItem_CustomIcon { get; set; }
        /// <summary>
        /// Cache for Icon; an empty value means it has not been computed yet.
        /// </summary>
        private string _Icon = string.Empty;
        public string Icon
        {
            get
            {
                if (string.IsNullOrEmpty(_Icon))
                {
                    try
                    {
                        int decValue =
                           Int32.Parse(ERP_MenuItem_CustomIcon,
                           System.Globalization.NumberStyles.HexNumber);
                        _Icon = Char.ConvertFromUtf32(decValue);
                    }
                    catch
                    {
                        _Icon = '\uf105'.ToString();
                    }
                }
                return _Icon;
            }
            // A value set here wins over the parsed one; setting null or empty makes the next read
            // parse again.
            set => _Icon = value;
        }
        public Int32 ERP_MenuItem_IsNewIndicator { get; set; }
        public Int32 ERP_MenuItem_TokenRequired { get; set; }
        public Int32 ERP_MenuItem_Status { get; set; }
        public string ERP_MenuItem_Url { get; set; }
        public Int32 ERP_MenuItem_Order { get; set; }
        public Boolean IsDisabledBySchedule { get; set; }

        public Boolean BoolIsNewIndicator => ERP_MenuItem_IsNewIndicator == 1;
    }
}
