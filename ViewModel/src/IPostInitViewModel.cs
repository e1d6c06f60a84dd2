/*
 * Contract for view models that load their data through an awaitable call returning a bool.
 */
namespace ViewModel
{
    public interface IPostInitViewModel
    {
        System.Threading.Tasks.Task<bool> InitDataAsync();
    }
}
