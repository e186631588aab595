/*
 * Generic base that adds parameter-taking InitialiseAsync and Prepare; both defaults do nothing,
 * returning a completed task.
 */
using System.Threading.Tasks;

namespace RalbeTra.ViewModels.Base
{
    public abstract class ViewModelBase<TParameter> : ViewModelBase, IViewModel<TParameter>
    {
        public virtual Task InitialiseAsync(TParameter navigationData) => Task.FromResult(true);

        public virtual void Prepare(TParameter parameter)
        {
        }
    }
}
