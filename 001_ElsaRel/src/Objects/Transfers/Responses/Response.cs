/*
 * Response envelopes: a base with a success flag plus error and message arrays, a generic variant
 * that adds a typed ResponseData payload, and a single-message error shape.
 */
namespace ElsaRel.Objects.Transfers.Responses
{
    public class Response
    {
        public bool Success { get; set; }

        public string[] Errors { get; set; }

        public string[] Messages { get; set; }
    }

    public class ObrenexApiResponse<T> : Response
    {
        public T ResponseData { get; set; }
    }

    public class MessageError
    {
        public string Message { get; set; }
    }
}
