// Part of the text-mode Phone (the host's part of the app, what a platform head does): splits a command line into
// words; a word may be quoted ("Iniciar sesión"), and the rest of a line is taken as it is.
using System.Text;

namespace Phone;

internal sealed class CommandLine
{
    private readonly string _line;
    private int _position;

    public CommandLine(string line)
    {
        _line = line ?? "";
    }

    public bool AtEnd
    {
        get
        {
            SkipSpaces();
            return _position >= _line.Length;
        }
    }

    public string Word()
    {
        SkipSpaces();
        if (_position >= _line.Length)
        {
            return "";
        }
        var word = new StringBuilder();
        if (_line[_position] == '"')
        {
            _position++;
            while (_position < _line.Length && _line[_position] != '"')
            {
                word.Append(_line[_position++]);
            }
            _position++;
            return word.ToString();
        }
        while (_position < _line.Length && !char.IsWhiteSpace(_line[_position]))
        {
            word.Append(_line[_position++]);
        }
        return word.ToString();
    }

    public string Rest()
    {
        SkipSpaces();
        var rest = _position < _line.Length ? _line.Substring(_position).TrimEnd() : "";
        _position = _line.Length;
        return rest.Length >= 2 && rest[0] == '"' && rest[rest.Length - 1] == '"' ? rest.Substring(1, rest.Length - 2) : rest;
    }

    private void SkipSpaces()
    {
        while (_position < _line.Length && char.IsWhiteSpace(_line[_position]))
        {
            _position++;
        }
    }
}
