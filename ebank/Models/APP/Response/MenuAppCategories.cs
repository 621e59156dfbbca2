/*
 * Response holding a category list and a single category, with SessionTag left null unless it is
 * set.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class MenuAppCategoriesResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<MenuCategory> Categories { get; set; }
        public MenuCategory Category { get; set; }
    }
}
