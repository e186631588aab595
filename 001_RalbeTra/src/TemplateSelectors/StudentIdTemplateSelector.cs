/*
 * Chooses how a student identifier is drawn (QR code, barcode, image barcode or plain text) from
 * its Representation, using templates assigned to the four properties.
 */
using RalbeTra.Models;
using Xamarin.Forms;

namespace RalbeTra.TemplateSelectors
{
    public class StudentIdTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TextTemplate { get; set; }
        public DataTemplate QrTemplate { get; set; }
        public DataTemplate BarcodeTemplate { get; set; }
        public DataTemplate ImageBarcodeTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Anything that is not an Identifier falls through to the text template.
            var items = item as Identifier;
            if (items != null)
            {
                if (items.Representation == RepresentationType.QrCode)
                {
                    return QrTemplate;
                }
                if (items.Representation == RepresentationType.Barcode)
                {
                    return BarcodeTemplate;
                }
                if (items.Representation == RepresentationType.ImageBarcode)
                {
                    return ImageBarcodeTemplate;
                }
            }
            // Any Representation other than the three checked above, as well as non-Identifier
            // items, is shown as text.
            return TextTemplate; ;
        }
    }
}
