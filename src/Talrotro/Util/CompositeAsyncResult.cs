using System;
using System.Collections.Generic;
using System.Threading;

namespace Talrotro.Util
{
/// <summary>
/// Completes after the parent calls SetChildAsyncResults and every child callback has run, then
/// ends each child through the delegate.
/// </summary>
public class CompositeAsyncResult : AsyncResult
{
    private EndDelegate _endDelegate;
    private int _count;
    /// <summary>
    /// A large initial total stops children that finish before SetChildAsyncResults from completing
    /// early.
    /// </summary>
    private volatile int _total = 10000;
    private List<IAsyncResult> _asyncResults = new List<IAsyncResult>();

    public CompositeAsyncResult(AsyncCallback callback, object state)
        : base(callback, state)
    {}

    // This class is AsyncResult, signature of corresponding Async method should follow the .NET convention:
    // return type must be AsyncResult. And you can use this type of object to track composite operation inside your Async method
    // to complete it asynchronously at some time in the future. To complete is it, simply do the following two things:
    //      1) Complete() it on the end of Async method
    //      2) call SetChildAsyncResults() when you are notified the child operations are all finished (usually in the callback of child operation end process)
    public void SetChildAsyncResults(List<IAsyncResult> childAsyncResults, EndDelegate endDelegate)
    {
        // The extra one counts the SetChildAsyncResults call, so completion needs children + 1
        // checks; e.g. 3 children complete on the 4th.
        _total = childAsyncResults.Count + 1;
        _asyncResults = childAsyncResults;
        _endDelegate = endDelegate;
        CheckComplete();
    }

    // this method should be passed in when calling Async method that is the pair of some Begin method. so that when the Begin method is completed, this call back method can be invoked.
    // It can be GC'ed after the Begin method finished.
    internal void ChildCompleteCallback(IAsyncResult ar)
    {
        CheckComplete();
    }

    private void CheckComplete()
    {
        int count = Interlocked.Increment(ref _count);
        // Only the check that reaches the total proceeds. _total is volatile, so it is read as it
        // is: Mono 6.8's JIT loses count when it is both value and comparand of CompareExchange.
        if (_total != count)
            return;

        Exception error = null;
        // Every child is ended even after a failure; only the last error is reported.
        foreach (var r in _asyncResults)
        {
            try
            {
                _endDelegate(r);
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        if (error != null)
            Fail(error);
        else
            Complete();
    }
}
}
