/*
 * Task helpers that await groups of tasks sequentially or with a bounded window, optionally
 * gathering every failure into one AggregateException, plus helpers that add delays after tasks.
 * Two process-wide settings can be changed through disposable scopes that restore the previous
 * value: the thread pool maxima and the default window size used when no degree of parallelism is
 * passed. The windowed path pulls tasks from the sequence only as slots free up, so a lazily
 * produced sequence starts at most that many tasks at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Collaboration.Net.CoreExtensions.Extensions;

public static class TaskExtensions
{
    public static IDisposable ChangeThreadPoolThreads(this IGlobal @global, int? maxWorkerThreadCount, int? maxCompletionPortThreads)
    {
        // With both limits null, nothing changes, and the returned disposable does nothing.
        if (maxWorkerThreadCount == null && maxCompletionPortThreads == null) return Api.Create.Disposable(() => {});
     
        // The current maxima are captured so that disposing restores them; a null argument keeps
        // the current value for that pool.
        ThreadPool.GetMaxThreads(out var workerThreads, out var completionPortThreads);
        var workerCount = maxWorkerThreadCount ?? workerThreads;
        var completionPortCount = maxCompletionPortThreads ?? completionPortThreads;
        // SetMaxThreads returns false when it rejects the values, for example when they are below
        // the current minimum, and nothing is changed.
        var result = ThreadPool.SetMaxThreads(workerCount, completionPortCount);
     
        if (!result)
        {
            throw Api.Create.Exception("Failed to set the max threads");
        }
     
        return Api.Create.Disposable(() => ThreadPool.SetMaxThreads(workerThreads, completionPortThreads));
    }
    
    /// <summary>
    /// Shared default window size for all callers; it is changed only through
    /// ChangeDefaultDegreeOfParallelism.
    /// </summary>
    private static int DegreeOfParallelism { get; set; } = 1000;
    
    public static Task ToParallelExecutedTask(this IEnumerable<Task> tasks, int? degreeOfParallelism = null, bool aggregateExceptions = false)
    {
        // Each task is wrapped to yield an object result, and those results are discarded.
        return tasks.Select(x => x.As<object>()).ToParallelExecutedTask(degreeOfParallelism, aggregateExceptions);
    }
    public static async Task<TResult> ToParallelExecutedTask<TElement,TResult>(this IEnumerable<Task<TElement>> tasks, Func<IEnumerable<TElement>,TResult> postOperation, int? degreeOfParallelism = null, bool aggregateExceptions = false)
    {
        return await DoToParallelExecutedTask(tasks, postOperation, degreeOfParallelism, aggregateExceptions);
    }
    public static async Task<TResult[]> ToParallelExecutedTask<TResult>(this IEnumerable<Task<TResult>> tasks, int? degreeOfParallelism = null, bool aggregateExceptions = false)
    {
        return await DoToParallelExecutedTask(tasks, x=>x.ToArray(), degreeOfParallelism, aggregateExceptions);
    }

    public static IDisposable ChangeDefaultDegreeOfParallelism(this IGlobal @global, int degreeOfParallelism)
    {
        var originalValue = DegreeOfParallelism;
        DegreeOfParallelism = degreeOfParallelism;
        // Each scope restores the value it saw, so nested scopes must be disposed in reverse
        // order.
        return Api.Create.Disposable(() => DegreeOfParallelism = originalValue);
    }

    /// <summary>
    /// Continues from the enumerator's current position without resetting it; a count of zero or
    /// less yields nothing.
    /// </summary>
    public static IEnumerable<T> Take<T>(this IEnumerator<T> enumerator, int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (!enumerator.MoveNext())
            {
                break;
            }
            yield return enumerator.Current;
        }
    }

    public static async Task<T?> As<T>(this Task task, T? value = default)
    {
        await task;
        return value;
    }

    public static Task AwaitAll(this IEnumerable<Task> tasks, bool aggregateExceptions = false)
    {
        return tasks.Select(x => x.As<object>()).AwaitAll(aggregateExceptions);
    }
    /// <summary>
    /// Wait for all tasks to complete. If no aggregating of exception is applied, only the first exception is thrown. Otherwise, all exception are returned in an AggregateException.
    /// </summary>
    public static async Task<IEnumerable<T>> AwaitAll<T>(this IEnumerable<Task<T>> tasks, bool aggregateExceptions = false)
    {
        // Tasks are awaited in sequence order; tasks that are already running keep running while
        // an earlier one is awaited.
        List<T> results = new(0);
        if (aggregateExceptions)
        {
            List<Exception> exceptions = new(0);
            foreach (var task in tasks)
            {
                try
                {
                    results.Add(await task);
                }
                catch (Exception  ex)
                {
                    exceptions.Add(ex);
                }
            }

            if (exceptions.Count > 0)
            {
                throw new AggregateException($"{exceptions.Count} errors occurred during the parallel task executions.", exceptions.ToArray()).Flatten();
            }
        }
        else
        {
            foreach (var task in tasks)
            {
                // Without aggregation, the first failure in sequence order propagates, and later
                // tasks are never awaited.
                results.Add(await task);
            }
        }

        return results;
    }

    public static async Task<TResult> AwaitAll<TResult, TElement>(this IEnumerable<Task<TElement>> tasks, Func<IEnumerable<TElement>, TResult> postOperation, bool aggregateExceptions = false)
    {
        IEnumerable<TElement> results = await AwaitAll(tasks, aggregateExceptions);
        return postOperation(results);
    }

    private static async Task<TResult> DoToParallelExecutedTask<TResult, TElement>(this IEnumerable<Task<TElement>> tasks,
        Func<IEnumerable<TElement>, TResult> postOperation, int? degreeOfParallelism = null, bool aggregateExceptions = false)

    {
        // Example: with a window of 3, the first pass pulls three tasks; after one completes, the
        // next pass pulls one more.
        int count = degreeOfParallelism ?? DegreeOfParallelism;
        // A window of 1 falls back to AwaitAll, which awaits each task before pulling the next one
        // from the sequence.
        if (count == 1) return await tasks.AwaitAll(postOperation, aggregateExceptions);

        List<TElement> results = new();
        List<Exception> exceptions = new(0);
        List<Task<TElement>> taskList = new();
        using (var enumerator = tasks.GetEnumerator())
        {
            while (true)
            {
                taskList.AddRange(enumerator.Take(count - taskList.Count));
                // The loop ends only when the enumerator is exhausted and no task is still in the
                // window.
                if (taskList.Count == 0) break;

                try
                {
                    // WhenAny does not fault; a failed task surfaces when its Result is read
                    // below.
                    var completedTask = await Task.WhenAny(taskList).ConfigureAwait(false);
                    if (completedTask != null)
                    {
                        // The task is removed before its Result is read, so a failed task leaves
                        // the window and is never retried.
                        taskList.Remove(completedTask);
                        // Results are collected in completion order, not input order; reading
                        // Result on a failed task throws an AggregateException that wraps its
                        // error.
                        results.Add(completedTask.Result);
                    }
                }
                catch (Exception runningTaskException)
                {
                    if (aggregateExceptions)
                    {
                        exceptions.Add(runningTaskException);
                        continue;
                    }

                    try
                    {
                        // Without aggregation, the tasks still in the window are awaited first,
                        // and the tasks not yet pulled from the sequence are never requested.
                        await Task.WhenAll(taskList).ConfigureAwait(false);
                        throw;
                    }
                    catch
                    {
                        // Failures of the remaining tasks are ignored; the first failure is rethrown below.
                    }

                    throw;
                }
            }

            if (exceptions.Count > 0)
            {
                // Flatten unwraps the AggregateExceptions thrown by Result, so the caught failures
                // appear directly among the inner exceptions.
                throw new AggregateException($"{exceptions.Count} errors occurred during the parallel task executions.", exceptions.ToArray()).Flatten();
            }
        }

        return postOperation(results);
    }

    /// <summary>
    /// Adds a delay after the task.
    /// </summary>
    public static async Task<T> DelayAsync<T>(this Task<T> task, TimeSpan delay)
    {
        // If the task fails, the exception propagates and no delay follows.
        var result = await task;
        await Task.Delay(delay);
        return result;
    }
    
    /// <summary>
    /// Adds a delay after the task.
    /// </summary>
    public static async Task DelayAsync(this Task task, TimeSpan delay)
    {
        await task;
        await Task.Delay(delay);
    }
    
    /// <summary>
    /// Adds a delay after every task.
    /// </summary>
    public static async Task DelayAsync(this IEnumerable<Task> sequence, TimeSpan delay)
    {
        // Each task is awaited before the next is pulled, so a lazily produced sequence starts its
        // tasks one at a time.
        foreach (var item in sequence)
        {
            await item;
            await Task.Delay(delay);
        }
    }
    
    /// <summary>
    /// Returns every element of the sequence after a delay.
    /// </summary>
    public static async Task<IEnumerable<T>> DelayAsync<T>(this IEnumerable<T> sequence, TimeSpan delay)
    {
        // AwaitAll awaits each lazily created task before starting the next, so the delays run one
        // after another: three elements with one second each take about three seconds.
        return await Delay(sequence, delay).AwaitAll(aggregateExceptions:false);
    }
        
    /// <summary>
    /// Creates a task per element that returns the element after a delay.
    /// PLEASE NOTE: This is evaluated lazily, hence a task is only started when the sequence is enumerated.
    /// </summary>
    public static IEnumerable<Task<T>> Delay<T>(this IEnumerable<T> sequence, TimeSpan delay)
    {
        foreach (var item in sequence)   
        {
            // A local copy of the item is what the delayed lambda captures and returns.
            var element = item;
            yield return Task.Run(async () =>
            {
                await Task.Delay(delay);
                return element;
            });
        }
    }
}
