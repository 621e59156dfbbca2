/*
 * Describes one home menu entry with its name, command, order, status flags and URL, and resolves
 * a display glyph from a hexadecimal code point.
 */
using SQLite;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class HomeItem
    {
        private string _Icon = string.Empty;

        public string Name { get; set; }
        public string Option { get; set; }
        public Command Action { get; set; }
        public string ERP_MenuItem_CustomIcon { get; set; }
        public string Icon
        {
            get
            {
                // The glyph is computed once and cached in _Icon. A later change to
                // ERP_MenuItem_CustomIcon only takes effect after Icon is set to null or empty.
                if (string.IsNullOrEmpty(_Icon))
                {
                    try
                    {
                        // A hex string such as "F0E0" parses to 0xF0E0 and becomes that character.
                        // A null, non-hex or invalid code point throws, and the catch falls back
                        // to 0xF105.
                        int code = int.Parse(ERP_MenuItem_CustomIcon,  NumberStyles.HexNumber);

                        _Icon = Char.ConvertFromUtf32(code);
                    }
                    catch
                    {
                        _Icon = Char.ConvertFromUtf32(0xF105);
                    }
                }

                return _Icon;
            }
            set => _Icon = value;
        }
        public int ERP_MenuItem_IsNewIndicator { get; set; }
        public int ERP_MenuItem_TokenRequired { get; set; }
        public int ERP_MenuItem_Status { get; set; }
        public string ERP_MenuItem_Url { get; set; }
        public int ERP_MenuItem_Order { get; set; }
        public bool IsDisabledBySchedule { get; set; }
        public string ERP_MenuItem_Obs { get; set; }
        /// <summary>
        /// True only when the value is exactly 1; 0, 2 or any other number reads false.
        /// </summary>
        public bool BoolIsNewIndicator { get { return ERP_MenuItem_IsNewIndicator == 1; } }

        public string FontFamilyIcon { get; set; }
    }
}
