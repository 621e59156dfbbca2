// Part of the stand-in for the bank's core web service.
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class SecurityEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Security/Authentication", Authentication, true);
        router.Post("Security/RecoverPassword", RecoverPassword, true);
        router.Post("Security/ChangePassword", ChangePassword);
        router.Post("Security/GetPasswordPolicy", c => new { Params = c.Catalog("PasswordPolicy").First });
        router.Post("Security/GenerateTokenSeed", GenerateTokenSeed);
        router.Post("Security/GartelinTokenActivation", TokenActivation);
    }

    private static object Authentication(Call c)
    {
        var customer = c.State.Customer(c.Str("UserName") ?? "");
        if (customer == null || (string)customer["Password"] != c.Str("Password"))
        {
            throw new CoreFault("Usuario o contraseña incorrectos.");
        }
        var token = Guid.NewGuid().ToString("N");
        c.State.Tokens[token] = (int)customer["CustomerId"];
        c.Customer = customer;
        return new
        {
            CustomerId = (int)customer["CustomerId"],
            AccessToken = token,
            ExpiresIn = 3600,
            RefreshToken = Guid.NewGuid().ToString("N"),
            TokenType = "bearer",
            UserData = customer["User"],
            CompanyShortName = c.State.Data["App"]["CompanyShortName"],
        };
    }

    private static object RecoverPassword(Call c)
    {
        var customer = c.State.Customer(c.Str("UserName") ?? "");
        if (customer == null)
        {
            throw new CoreFault("El usuario indicado no existe.");
        }
        c.Message = $"Se envió una contraseña temporal al correo {customer["User"]["Email"]}.";
        return null;
    }

    private static object ChangePassword(Call c)
    {
        var password = c.Str("NewPassword") ?? "";
        var policy = (JObject)c.Catalog("PasswordPolicy").First;
        var vowels = password.Count(ch => "aeiouAEIOUáéíóúÁÉÍÓÚ".Contains(ch));
        if (password.Length < (int)policy["PasswordMinumumLength"] || password.Length > (int)policy["PasswordMaxLength"])
        {
            throw new CoreFault($"La contraseña debe tener entre {policy["PasswordMinumumLength"]} y {policy["PasswordMaxLength"]} caracteres.");
        }
        if (password.Count(char.IsDigit) < (int)policy["PasswordMinimumNumbersRequired"])
        {
            throw new CoreFault($"La contraseña debe tener al menos {policy["PasswordMinimumNumbersRequired"]} números.");
        }
        if ((int)policy["PasswordUpperCaseRequired"] == 1 && !password.Any(char.IsUpper))
        {
            throw new CoreFault("La contraseña debe tener al menos una mayúscula.");
        }
        if ((int)policy["PasswordLowerCaseRequired"] == 1 && !password.Any(char.IsLower))
        {
            throw new CoreFault("La contraseña debe tener al menos una minúscula.");
        }
        if ((int)policy["MaxVowels"] > 0 && vowels > (int)policy["MaxVowels"])
        {
            throw new CoreFault($"La contraseña no puede tener más de {policy["MaxVowels"]} vocales.");
        }
        if (password == (string)c.Customer["Password"])
        {
            throw new CoreFault("La nueva contraseña debe ser distinta de la actual.");
        }
        c.Customer["Password"] = password;
        c.Customer["User"]["ExpiredPassword"] = false;
        c.Message = "La contraseña se cambió con éxito.";
        return null;
    }

    private static object GenerateTokenSeed(Call c)
    {
        const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
        var seed = new string(RandomNumberGenerator.GetBytes(16).Select(b => alphabet[b % 32]).ToArray());
        c.Customer["PendingTokenSeed"] = seed;
        c.Token = "sibutoken://data?Key=" + seed;
        return new { SecretValue = seed };
    }

    private static object TokenActivation(Call c)
    {
        var pending = (string)c.Customer["PendingTokenSeed"];
        if (string.IsNullOrEmpty(pending) || pending != c.Str("SecretKey"))
        {
            throw new CoreFault("La semilla del token no coincide con la generada. Genere el token de nuevo.");
        }
        c.Customer["User"]["TFA_SecretKey"] = pending;
        c.Customer.Remove("PendingTokenSeed");
        c.Message = "El token quedó activado.";
        return null;
    }
}
