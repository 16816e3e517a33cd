/*
 * Runs an action or a task and reports the outcome as a Response, which is typed when the task
 * yields a value.
 */
using ElsaRel.Objects;
using System;
using System.Threading.Tasks;

namespace ElsaRel.Services
{
    public interface IProcessing
    {
        Response Process( Action action );

        Task<Response> Process( Task task );

        Task<Response<T>> Process<T>( Task<T> task );
    }
}
