using System;
using System.Threading.Tasks;
using ElsaRel.Objects;
using ElsaRel.Objects.Exceptions;
using Xamarin.Essentials;

namespace ElsaRel.Services
{
    public class Processing : IProcessing
    {
        private readonly INavigator _navigator;
        private readonly IReporting _reporting;

        public Processing(INavigator navigator, IReporting reporting)
        {
            _navigator = navigator;
            _reporting = reporting;
        }

        /// <summary>
        /// Runs the action and tracks its success or failure for analytics.
        /// Leverages the processor to submit request and handle global error behavior.
        /// Reduces ritual in the view-model to only processing success.
        /// </summary>
        /// <param name="action">Operation to perform.</param>
        public Response Process(Action action)
        {
            try
            {
                // When offline, the action never runs; the user is sent to sign-in and the
                // response is a cancellation.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    _navigator.ShowLogin();
                    return Response.Cancellation<Response>();
                }
                action.Invoke();
                return Response.Success();
            }
            catch (Exception e)
            {
                return CatchException<Response>(e);
            }
        }

        /// <summary>
        /// The caller creates the task, so the offline branch does not await it; its failure is
        /// still reported.
        /// </summary>
        public async Task<Response> Process(Task task)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    _navigator.ShowLogin();
                    task.ContinueWith(t => _reporting.Report(t.Exception.InnerException), TaskContinuationOptions.OnlyOnFaulted);
                    return Response.Cancellation<Response>();
                }
                await task;
                return Response.Success();
            }
            catch (Exception e)
            {
                return CatchException<Response>(e);
            }
        }

        /// <summary>
        /// Runs the task and generates a standard response - used to track the success or failure via analytics.
        /// Leverages the processor to submit request and handle global error behavior.
        /// Reduces ritual in the view-model to only processing success.
        /// </summary>
        /// <param name="task">Task async operation to await.</param>
        public async Task<Response<T>> Process<T>(Task<T> task)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    _navigator.ShowLogin();
                    task.ContinueWith(t => _reporting.Report(t.Exception.InnerException), TaskContinuationOptions.OnlyOnFaulted);
                    return Response.Cancellation<Response<T>>();
                }
                return Response<T>.Success(await task);
            }
            catch (Exception e)
            {
                return CatchException<Response<T>>(e);
            }
        }

        /// <summary>
        /// Every exception is reported first, then turned into a response: non-app errors become a
        /// cancellation, and an invalid token also opens sign-in.
        /// </summary>
        private T CatchException<T>(Exception exception) where T : Response, new()
        {
            _reporting.Report(exception);

            var appError = exception as AppError;
            // Exceptions that are not AppError are treated as a cancellation rather than a
            // failure.
            if (appError == null)
                return Response.Cancellation<T>();
            
            // An invalid token sends the user to sign-in and yields a cancellation, so callers do
            // not show an error.
            if(appError is InvalidTokenError)
            {
                _navigator.ShowLogin();
                return Response.Cancellation<T>();
            }
            // Any other AppError becomes a failure that carries the server's error list.
            return Response.Failure<T>(appError.Errors);
        }
    }
}
