using System;

namespace MILEDEX.RunInformation
{
    /// <summary>
    /// This class add for possible extensions
    /// </summary>
    public class SimpleFeedbackRI : SimpleStatusInformationRI
    {
        /// <summary>
        /// Constructor, same as for base class
        /// </summary>
        /// <param name="feedbackMessage"></param>
        public SimpleFeedbackRI(String feedbackMessage)
        {
            // Null is stored as given, replacing the empty default.
            Message = feedbackMessage;
        }
    }
}
