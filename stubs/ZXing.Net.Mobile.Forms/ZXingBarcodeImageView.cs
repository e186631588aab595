// Stands in for ZXing.Net.Mobile.Forms' ZXingBarcodeImageView: an image of BarcodeValue encoded as BarcodeFormat.
using System;

using Xamarin.Forms;

using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// Encodes BarcodeValue with ZXing.Net whenever the value, format or options change (width and
    /// height from BarcodeOptions, 300 when unset); a value that cannot be encoded in the format
    /// leaves its message in EncodeError. An empty value encodes nothing.
    /// </summary>
    public class ZXingBarcodeImageView : Image
    {
        private const int DefaultSize = 300;

        public static readonly BindableProperty BarcodeFormatProperty =
            BindableProperty.Create(
                nameof(BarcodeFormat),
                typeof(global::ZXing.BarcodeFormat),
                typeof(ZXingBarcodeImageView),
                global::ZXing.BarcodeFormat.QR_CODE,
                propertyChanged: OnBarcodeChanged);

        public static readonly BindableProperty BarcodeValueProperty =
            BindableProperty.Create(
                nameof(BarcodeValue),
                typeof(string),
                typeof(ZXingBarcodeImageView),
                null,
                propertyChanged: OnBarcodeChanged);

        public static readonly BindableProperty BarcodeOptionsProperty =
            BindableProperty.Create(
                nameof(BarcodeOptions),
                typeof(EncodingOptions),
                typeof(ZXingBarcodeImageView),
                null,
                propertyChanged: OnBarcodeChanged);

        private static readonly BindablePropertyKey EncodeErrorPropertyKey =
            BindableProperty.CreateReadOnly(
                nameof(EncodeError),
                typeof(string),
                typeof(ZXingBarcodeImageView),
                null);

        public static readonly BindableProperty EncodeErrorProperty = EncodeErrorPropertyKey.BindableProperty;

        public global::ZXing.BarcodeFormat BarcodeFormat
        {
            get => (global::ZXing.BarcodeFormat)GetValue(BarcodeFormatProperty);
            set => SetValue(BarcodeFormatProperty, value);
        }

        public string BarcodeValue
        {
            get => (string)GetValue(BarcodeValueProperty);
            set => SetValue(BarcodeValueProperty, value);
        }

        public EncodingOptions BarcodeOptions
        {
            get => (EncodingOptions)GetValue(BarcodeOptionsProperty);
            set => SetValue(BarcodeOptionsProperty, value);
        }

        /// <summary>
        /// Why the last encoding failed, or null.
        /// </summary>
        public string EncodeError
        {
            get => (string)GetValue(EncodeErrorProperty);
            private set => SetValue(EncodeErrorPropertyKey, value);
        }

        private static void OnBarcodeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ZXingBarcodeImageView)bindable).Encode();
        }

        private void Encode()
        {
            var value = BarcodeValue;

            if (string.IsNullOrEmpty(value))
            {
                EncodeError = null;
                return;
            }

            var options = BarcodeOptions;
            var width = options != null && options.Width > 0 ? options.Width : DefaultSize;
            var height = options != null && options.Height > 0 ? options.Height : DefaultSize;

            try
            {
                // The encoded matrix is thrown away and Source is never set, so no image appears,
                // unlike the real view, which shows the code. All that is kept is whether encoding
                // threw.
                new global::ZXing.MultiFormatWriter().encode(value, BarcodeFormat, width, height, options?.Hints);
                EncodeError = null;
            }
            catch (Exception ex)
            {
                EncodeError = ex.Message;
            }
        }
    }
}
