/*
 * Candidate manifesto view whose Manifesto, Post and Slate start as empty objects, so they are
 * non-null until replaced.
 */
namespace RalbeTra.Models
{
    public class ElectionCandidateManifesto
    {
        public int Id { get; set; }

        public ElectionManifestoDetail Manifesto { get; set; } = new ElectionManifestoDetail();

        public string Name { get; set; }

        public ElectionPost Post { get; set; } = new ElectionPost();

        public ElectionSlate Slate { get; set; } = new ElectionSlate();
    }
}
