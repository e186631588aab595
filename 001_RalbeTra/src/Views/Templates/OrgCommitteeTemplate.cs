namespace RalbeTra.Views.Templates
{
    /// <summary>
    /// A committee member row on a society's page; it binds no command, so a tap does nothing.
    /// </summary>
    public class OrgCommitteeTemplate : CommitteeRowView
    {
    }
}
