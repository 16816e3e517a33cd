/*
 * Checks how Response builds its error text: a default message when there are no errors, otherwise
 * trimmed, period-ended, non-blank messages joined by the separator.
 */
using System.Collections.Generic;
using ElsaRel.Objects;
using Xunit;

namespace ElsaRel.Tests.Rules
{
    public class ResponseTests
    {
        [Fact]
        public void GetFormattedErrors_WithoutErrors_GivesTheDefaultMessage()
        {
            Assert.Equal("An error occurred. Please try again.", new Response().GetFormattedErrors());
        }

        [Fact]
        public void GetFormattedErrors_TrimsEndsWithAPeriodSkipsBlanksAndJoins()
        {
            var response = new Response { Errors = new List<string> { " Name taken ", " ", "Too short." } };

            // " Name taken " becomes "Name taken.", the blank is skipped, and "Too short." keeps
            // its single period.
            Assert.Equal("Name taken.|Too short.", response.GetFormattedErrors("|"));
        }
    }
}
