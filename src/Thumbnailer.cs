/*
 * Makes bitmap thumbnails that fit a 128-by-128 box and keep the source's aspect ratio. The path
 * overload reads the whole file into memory, deletes the file, and passes the decoded image to the
 * Image overload. That overload scales the longer side to 128 and draws the result onto a new
 * bitmap with high-quality bicubic interpolation.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Web;

namespace iBrainer
{
    public class Thumbnailer
    {
        #region Fields

        private Size ThumbnailSize = new System.Drawing.Size(128, 128);

        #endregion

        #region Constructors

        public Thumbnailer() { }

        #endregion

        #region Private methods

        /// <summary>
        /// Buffers the file in a MemoryStream before decoding, so the file handle is closed and the
        /// file can be deleted while the image stays readable. The returned Image depends on that
        /// stream.
        /// </summary>
        private static Image readDestroyImage(String path, bool del)
        {
            MemoryStream ms = new MemoryStream();

            FileStream fs = new FileStream(path, FileMode.Open);
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            ms.Write(data, 0, data.Length);
            ms.Seek(0, SeekOrigin.Begin);
            fs.Close();
            if (del == true)
            {
                File.Delete(path);
            }
            return Image.FromStream(ms);
        }

        #endregion

        #region Public methods

        public System.Drawing.Image createThumbnail(String path)
        {
            return createThumbnail(readDestroyImage(path, true));
        }

        public System.Drawing.Image createThumbnail(Image origImage)
        {
            float percent;
            int newWidth, newHeight;

            // For a 400x200 image, percent is 0.32, giving 128x64; a 200x400 image gives 64x128. A
            // square image takes the else branch and becomes 128x128.
            if (origImage.Width > origImage.Height)
            {
                newWidth = this.ThumbnailSize.Width;
                percent = ((float)this.ThumbnailSize.Width / (float)origImage.Width);
                newHeight = System.Convert.ToInt32(origImage.Height * percent);
            }
            else
            {
                newHeight = this.ThumbnailSize.Width;
                percent = ((float)this.ThumbnailSize.Height / (float)origImage.Height);
                newWidth = System.Convert.ToInt32(origImage.Width * percent);
            }

            Image thumbnail = new System.Drawing.Bitmap(newWidth, newHeight);
            Graphics g = Graphics.FromImage(thumbnail);
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            Rectangle rectangle = new Rectangle(0, 0, newWidth, newHeight);
            g.DrawImage(origImage, rectangle);
            g.Dispose();
            // The caller owns the new bitmap; origImage is left undisposed.
            return thumbnail;
        }

        #endregion
    }
}
