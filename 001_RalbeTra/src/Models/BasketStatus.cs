/*
 * Holds flags about a basket's state, plus a checkout-readiness flag and a message. The flags
 * cover whether it is open, has items, and has customisations, fulfilment, requirements and
 * submissions, each with its validity. They are plain settable values with no logic linking them.
 */
namespace RalbeTra.Models
{
    public class BasketStatus
    {
        public bool CustomisationsValid { get; set; }

        public bool FulfilmentValid { get; set; }

        public bool HasCustomisations { get; set; }

        public bool HasFulfilment { get; set; }
        public bool HasItems { get; set; }

        public bool HasRequirements { get; set; }

        public bool HasSubmissions { get; set; }

        public bool IsOpen { get; set; }

        public bool IsReadyForCheckout { get; set; }
        public string Message { get; set; }

        public bool RequirementsMet { get; set; }

        public bool SubmissionsValid { get; set; }
    }
}
