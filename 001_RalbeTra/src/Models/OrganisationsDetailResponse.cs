/*
 * Response wrapping a single organisation profile.
 */
namespace RalbeTra.Models
{
    public class OrganisationsDetailResponse : BaseResponse
    {
        public OrganisationDetailDto Item { get; set; }
    }
}
