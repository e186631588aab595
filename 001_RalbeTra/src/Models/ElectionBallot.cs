/*
 * Describes one ballot: type, title, description, rubric, candidates and number of places. It also
 * carries manifesto display options and an abstention confirmation text.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class ElectionBallot
    {
        public string AbstentionConfirmationText { get; set; }
        public Enumerations.ElectionBallotType BallotType { get; set; }

        public List<ElectionCandidate> Candidates { get; set; }

        public string Description { get; set; }

        public int Id { get; set; }

        public ElectionManifesto ManifestoOptions { get; set; }

        public int Places { get; set; }
        public string Rubric { get; set; }

        public string Title { get; set; }
    }
}
