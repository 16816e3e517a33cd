/*
 * Receives exceptions for reporting and returns nothing to await.
 */
namespace ElsaRel.Services
{
    using System;

    public interface IReporting
    {
        void Report( Exception exception );
    }
}
