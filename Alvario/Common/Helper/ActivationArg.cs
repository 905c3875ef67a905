/*
 * Carries one settable event label string, given when the object is created.
 */
namespace Alvario.Common.Helper
{
    public class ActivationArg
    {
        public ActivationArg(string eventLabel)
        {
            this.EventLabel = eventLabel;
        }

        public string EventLabel { get; set; }
    }
}
