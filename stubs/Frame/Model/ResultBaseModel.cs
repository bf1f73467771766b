// Stand-in for the host framework's result models (NormeLor.Frame.Core.Common.Model), holding only
// the members the FeiShu plug-in uses.
namespace NormeLor.Frame.Core.Common.Model
{
    /// <summary>
    /// Outcome of a call: Success, a Code, a message, and an int Id (the FeiShu plug-in keeps a
    /// token's lifetime in seconds there).
    /// </summary>
    public class ResultBaseModel
    {
        public bool Success { get; set; }
        public string Code { get; set; }
        public string Msg { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// The same outcome with a typed Value.
    /// </summary>
    public class ResultBaseTModel<T> : ResultBaseModel
    {
        public T Value { get; set; }
    }
}
