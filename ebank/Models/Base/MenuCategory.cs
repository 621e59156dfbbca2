/*
 * Describes a menu category that repeats the menu-item fields and holds a list of child MenuItem
 * entries; Icon turns the hex text in ERP_MenuItem_CustomIcon into a one-character glyph string.
 */
using System;
using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class MenuCategory
    {
        public Int32? APP_ERP_MenuItem_Id { get; set; }
        public string ERP_MenuItem_MenuCategory { get; set; }
        public string PageName { get; set; }
        public string Title { get; set; }
        public string ERP_MenuItem_Obs { get; set; }
        public string ERP_MenuItem_CustomIcon { get; set; }
        public string Icon
        {
            get
            {
                try
                {
                    int decValue =
                       Int32.Parse(ERP_MenuItem_CustomIcon,
                       System.Globalization.NumberStyles.HexNumber);
                    return Char.ConvertFromUtf32(decValue);
                }
                catch
                {
                    return '\uf105'.ToString();
                }

            }
        }
        public Int32? ERP_MenuItem_IsNewIndicator { get; set; }
        public Int32? ERP_MenuItem_TokenRequired { get; set; }
        public Int32? ERP_MenuItem_Status { get; set; }
        public string ERP_MenuItem_Url { get; set; }
        public Int32? ERP_MenuItem_Order { get; set; }
        public Int32? SEC_HorarioDefinicion_Id_Disabled { get; set; }
        public Boolean IsDisabledBySchedule { get; set; }

        public Int32? ERP_MenuItem_IsRoot { get; set; }
        public List<MenuItem> MenuItems { get; set; }
        public string CategoryName { get; set; }
    }
}
