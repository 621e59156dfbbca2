// Part of the stand-in for the bank's core web service.
namespace CoreService;

public sealed class CoreFault : Exception
{
    public CoreFault(string message, params string[] validations)
        : base(message)
    {
        Validations = validations;
    }

    public string[] Validations { get; }
}
