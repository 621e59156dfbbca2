// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class PersonEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Customer/AddressOperations", Address);
        router.Post("Customer/CustomerChildrens", Children);
        router.Post("Customer/GetCustomerBenefitHistory", c => new { PersonBenefits = c.Mine("Benefits").OrderByDescending(b => (DateTime)b["PersonBenefit_Date"]) });
    }

    private static object AddressResponse(Call c)
    {
        return new
        {
            DataAddressType = c.Catalog("AddressTypes"),
            DataCountry = c.Catalog("Countries"),
            PoliticalDivisionL1 = c.Catalog("PoliticalDivisionL1"),
            PoliticalDivisionL2 = c.Catalog("PoliticalDivisionL2"),
            PoliticalDivisionL3 = c.Catalog("PoliticalDivisionL3"),
            Address = c.Mine("Addresses").OrderByDescending(a => (int)a["PERS_EntityAddress_ID"]),
        };
    }

    private static JObject Division(Call c, string level, int? id, string parentField, int? parentId, string message)
    {
        var item = CoreState.Find(c.Catalog("PoliticalDivision" + level), $"SYS_PoliticalDivision{level}_ID", id ?? 0);
        if (item == null || (int?)item[parentField] != parentId)
        {
            throw new CoreFault(message);
        }
        return item;
    }

    private static object Address(Call c)
    {
        var action = c.Action("Action", "GetParams", "GetAddress", "Add", "Update");
        if (action != "Add" && action != "Update")
        {
            return AddressResponse(c);
        }
        var item = c.Get("Item") as JObject ?? throw new CoreFault("No se recibió la dirección.");
        if (CoreState.Find(c.Catalog("AddressTypes"), "PERS_AddressType_ID", (int?)item["PERS_AddressType_ID"] ?? 0) == null)
        {
            throw new CoreFault("Seleccione el tipo de dirección.");
        }
        if (CoreState.Find(c.Catalog("Countries"), "SYS_Country_ID", (int?)item["SYS_Country_ID"] ?? 0) == null)
        {
            throw new CoreFault("Seleccione el país.");
        }
        Division(c, "L1", (int?)item["SYS_PoliticalDivisionL1_ID"], "SYS_Country_ID", (int?)item["SYS_Country_ID"], "Seleccione una provincia del país indicado.");
        Division(c, "L2", (int?)item["SYS_PoliticalDivisionL2_ID"], "SYS_PoliticalDivisionL1_ID", (int?)item["SYS_PoliticalDivisionL1_ID"], "Seleccione un cantón de la provincia indicada.");
        var l3 = Division(c, "L3", (int?)item["SYS_PoliticalDivisionL3_ID"], "SYS_PoliticalDivisionL2_ID", (int?)item["SYS_PoliticalDivisionL2_ID"], "Seleccione un distrito del cantón indicado.");
        if (string.IsNullOrWhiteSpace((string)item["EntityAddress_DetailedAddress"]))
        {
            throw new CoreFault("Escriba las señas de la dirección.");
        }
        var addresses = c.Mine("Addresses");
        var address = new JObject();
        foreach (var field in new[] { "PERS_AddressType_ID", "SYS_Country_ID", "SYS_PoliticalDivisionL1_ID", "SYS_PoliticalDivisionL2_ID", "SYS_PoliticalDivisionL3_ID", "EntityAddress_DetailedAddress" })
        {
            address[field] = item[field];
        }
        address["EntityAddress_PostalCode"] = string.IsNullOrWhiteSpace((string)item["EntityAddress_PostalCode"]) ? l3["PoliticalDivisionL3_PostalCode"] : item["EntityAddress_PostalCode"];
        var id = (int?)item["PERS_EntityAddress_ID"] ?? 0;
        if (id == 0)
        {
            address["PERS_EntityAddress_ID"] = CoreState.NextId(addresses, "PERS_EntityAddress_ID");
            addresses.Add(address);
            c.Message = "La dirección se agregó con éxito.";
        }
        else
        {
            var existing = c.Own("Addresses", "PERS_EntityAddress_ID", id, "La dirección no existe.");
            address["PERS_EntityAddress_ID"] = id;
            existing.Replace(address);
            c.Message = "La dirección se actualizó con éxito.";
        }
        return AddressResponse(c);
    }

    private static object ChildrenResponse(Call c, JObject child)
    {
        return new { Gender = c.Catalog("Genders"), StudentCategory = c.Catalog("StudentCategories"), Childrens = c.Mine("Children"), Children = child };
    }

    private static object Children(Call c)
    {
        if (c.Action("Action", "GetChildrens", "GetParameters", "ProcessChildren") != "ProcessChildren")
        {
            return ChildrenResponse(c, null);
        }
        var name = c.Str("PersonChildren_Name");
        var birth = c.Date("PersonChildren_BirthDate");
        var gender = CoreState.Find(c.Catalog("Genders"), "DATA_ListValues_Id", c.Int("PersonChildren_Gender"));
        var category = CoreState.Find(c.Catalog("StudentCategories"), "DATA_ListValues_Id", c.Int("PersonChildren_StudentCategory"));
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new CoreFault("Escriba el nombre del hijo o hija.");
        }
        if (birth == null || birth > c.Today)
        {
            throw new CoreFault("Indique una fecha de nacimiento válida.");
        }
        if (gender == null)
        {
            throw new CoreFault("Seleccione el género.");
        }
        if (c.IntOrNull("PersonChildren_StudentCategory") > 0 && category == null)
        {
            throw new CoreFault("Seleccione una categoría de estudiante válida.");
        }
        var children = c.Mine("Children");
        var id = c.IntOrNull("PERS_PersonChildren_Id") ?? 0;
        var child = id == 0 ? new JObject { ["PERS_PersonChildren_Id"] = CoreState.NextId(children, "PERS_PersonChildren_Id") } : c.Own("Children", "PERS_PersonChildren_Id", id, "El registro del hijo o hija no existe.");
        child["PERS_Person_Id"] = c.Customer["Person"]["PERS_Person_ID"];
        child["PERS_Person_FullName"] = c.Customer["Person"]["FullName"];
        child["PersonChildren_Name"] = name.Trim();
        child["PersonChildren_BirthDate"] = birth;
        child["PersonChildren_Gender"] = gender["DATA_ListValues_Id"];
        child["Gender_Name"] = gender["ListValues_Name"];
        child["PersonChildren_Adopted"] = c.Int("PersonChildren_Adopted") == 1 ? 1 : 0;
        child["PersonChildren_StudentCategory"] = category?["DATA_ListValues_Id"];
        child["StudentCategory_Name"] = category?["ListValues_Name"];
        child["PersonChildren_Active"] = c.IntOrNull("PersonChildren_Active") ?? 1;
        if (id == 0)
        {
            children.Add(child);
        }
        c.Message = id == 0 ? "Se agregó el registro." : "Se actualizó el registro.";
        return ChildrenResponse(c, child);
    }
}
