/*
 * Contract for GET and POST calls to a URI that return a typed result.
 */
using System.Threading.Tasks;

namespace ebank.Services
{
    public interface IRequestsService
    {
        Task<TResult> GetAsync<TResult>(string uri);

        Task<TResult> PostAsync<TRequest, TResult>(string uri, TRequest data);
    }
}
