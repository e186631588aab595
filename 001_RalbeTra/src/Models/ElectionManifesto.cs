/*
 * States whether a manifesto exists and which ElectionManifestoViewType is used to show it.
 */
namespace RalbeTra.Models
{
    public class ElectionManifesto
    {
        public bool HasManifesto { get; set; }

        public Enumerations.ElectionManifestoViewType ViewOption { get; set; }
    }
}
