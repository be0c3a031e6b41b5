namespace Shared.Helpers
{
    /// <summary>Which rate prompt is due; None, the default, asks for none.</summary>
    public enum FeedbackState
    {
        None,
        FirstReview,
        SecondReview,
        ThirdReview,
        FourthReview,
        FIFTHReview
    }
}
