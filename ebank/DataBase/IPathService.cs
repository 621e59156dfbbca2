/*
 * Marker interface for the platform path service that App resolves through DependencyService.
 */
namespace ebank.DataBase
{
    public interface IPathService
    {
    }
}
