// Part of the text-mode Phone (the host's part of the app, what a platform head does): the console. Reads commands,
// one a line, from standard input (a terminal or a pipe) and prints the screen after each; ends on quit or EOF.
using System.Text;
using Phone;

Console.OutputEncoding = Encoding.UTF8;
Console.InputEncoding = Encoding.UTF8;
PhoneSession session;
try
{
    session = PhoneSession.Start();
}
catch (Exception e)
{
    Console.Error.WriteLine("Phone: the app did not start: " + e);
    return 1;
}
using (session)
{
    if (session.Service != null)
    {
        Console.WriteLine("(core service stand-in at " + session.Service.BaseUrl + ")");
    }
    Console.WriteLine(session.Screen());
    while (true)
    {
        if (!Console.IsInputRedirected)
        {
            Console.Write("> ");
        }
        var line = Console.ReadLine();
        if (line == null)
        {
            break;
        }
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith('#'))
        {
            continue;
        }
        if (line == "quit" || line == "exit")
        {
            break;
        }
        Console.WriteLine();
        if (Console.IsInputRedirected)
        {
            Console.WriteLine("> " + line);
        }
        Console.WriteLine(session.Run(line));
    }
}
return 0;
