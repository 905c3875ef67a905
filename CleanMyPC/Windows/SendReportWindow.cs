using DevMateKit.DMFeedback.API;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// The report window under the older help window's name: a problem report, or feedback.
    /// </summary>
    public class SendReportWindow : ReportWindow
    {
        public SendReportWindow(bool problemReport)
            : base(problemReport ? FeedbackTypes.ProblemReport : FeedbackTypes.FEEDBACK)
        {
        }
    }
}
