// Part of the stand-in for the bank's core web service.
namespace CoreService;

public sealed class FileReply
{
    public FileReply(byte[] content, string contentType)
    {
        Content = content;
        ContentType = contentType;
    }

    public byte[] Content { get; }

    public string ContentType { get; }
}
