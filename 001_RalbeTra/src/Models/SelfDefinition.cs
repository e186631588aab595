/*
 * Self-defined group with an id and name. It carries an IsMember flag set through SetProperty.
 */
using RalbeTra.ViewModels.Base;

namespace RalbeTra.Models
{
    public class SelfDefinition : ObservableObject
    {
        bool isMember;

        public int Id { get; set; }

        public bool IsMember
        {
            get => isMember;
            set => SetProperty(ref isMember, value);
        }

        public string Name { get; set; }
    }
}
