/*
 * Turns image files, URLs, byte arrays and base64 strings into WPF BitmapImage or ImageBrush
 * objects, and reads pixels back out of an Image control. File and base64 loading go through an
 * in-memory stream that stays as the image's StreamSource, and GetByteFormBitmapImage rereads that
 * stream to recover the bytes. PickColor and the public Getsubimg scale control units to pixel
 * coordinates by the ratio of PixelWidth or PixelHeight to ActualWidth or ActualHeight. They clamp
 * the result into the bitmap and then copy pixels out. IsTransparentFromPickColor builds a hit
 * test on top of PickColor.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.IO;
using System.Net;

namespace MelvaVio.Common
{
    public class IrGraphics
    {
        /// <summary>
        /// 从文件创建画刷
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        public static ImageBrush GetImageBrushFromFile(string strFilePath, UriKind uKind = UriKind.Absolute)
        {
            if (string.IsNullOrEmpty(strFilePath))
            {
                return null;
            }
            // A missing file yields null rather than a brush with no source.
            if (File.Exists(strFilePath))
            {
                ImageBrush ibr = new ImageBrush();
                ibr.ImageSource = GetBitmapImageFromFile(strFilePath, uKind);
                return ibr;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 从文件创建BitmapImage
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        public static BitmapImage GetBitmapImageFromFile(string strFilePath, UriKind uKind = UriKind.Absolute)
        {
            if (string.IsNullOrEmpty(strFilePath))
            {
                return null;
            }
            if (!File.Exists(strFilePath))
            {
                return null;
            }
            // The whole file is read into memory first, so no file handle stays open while the
            // image is in use.
            byte[] buffer = File.ReadAllBytes(strFilePath);
            return GetBitmapImageFormByte(buffer);
        }
        /// <summary>
        /// 从文件或url中获取图片
        /// </summary>
        /// <param name="strFilePath">文件路径或url路径</param>
        public static BitmapImage GetBitmapImageFromUrl(string strFilePath, UriKind uKind = UriKind.Absolute)
        {
            if (string.IsNullOrEmpty(strFilePath))
            {
                return null;
            }
            try
            {
                BitmapImage bi = null;
                using (WebClient wc = new WebClient())
                using (MemoryStream strm = new MemoryStream(wc.DownloadData(strFilePath)))
                {
                    bi = new BitmapImage();
                    bi.BeginInit();
                    // OnLoad decodes the image during EndInit, so the bitmap stays usable after
                    // the using blocks dispose the download stream.
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.StreamSource = strm;
                    bi.EndInit();
                }
                IrCommon.WriteError(string.Format("GetBitmapImageFromUrl.打开:" + strFilePath));
                return bi;
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("GetBitmapImageFromUrl:" + strFilePath + "  " + ex.Message);
            }
            return null;
        }
        /// <summary>
        /// 从byte中读取图片
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        public static BitmapImage GetBitmapImageFormByte(byte[] byteArray)
        {
            BitmapImage bmp = null;
            try
            {
                bmp = new BitmapImage();
                bmp.BeginInit();
                // No cache option is set, and this stream stays referenced as StreamSource, which
                // GetByteFormBitmapImage reads back.
                bmp.StreamSource = new MemoryStream(byteArray);
                bmp.EndInit();  
              
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrGraphics.GetBitmapImageFormByte:" + ex.Message);
            }
            // If decoding throws, the partly initialized BitmapImage is still returned rather than
            // null.
            return bmp;
        }
        /// <summary>
        /// 从BitmapImage中获得图片byte
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static byte[] GetByteFormBitmapImage(BitmapImage bmp)
        {
            byte[] byteArray = null;
            try
            {
                Stream imgSource = bmp.StreamSource;
                // Bytes come back only for images that still carry a non-empty source stream, such
                // as those from GetBitmapImageFormByte. Otherwise the result is null.
                if (imgSource != null && imgSource.Length > 0)
                {
                    // The stream may already have been read, so it is rewound to copy all of it
                    // from the start.
                    imgSource.Position = 0;
                    // The BinaryReader leaves the image's StreamSource open, so the image can be
                    // read again.
                    using (BinaryReader br = new BinaryReader(imgSource, System.Text.Encoding.UTF8, true))
                    {
                        byteArray = br.ReadBytes((int)imgSource.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrGraphics.GetByteFormBitmapImage:" + ex.Message);
            }
            return byteArray;
        }
        /// <summary>
        /// 根据base64字符串获得图片
        /// </summary>
        /// <param name="base64Str">base64字符串</param>
        /// <returns></returns>
        public static BitmapImage GetImageFormBase64(string base64Str)
        {
            // Invalid base64 throws here, outside the try, so that exception reaches the caller.
            byte[] buffer = Convert.FromBase64String(base64Str);
            BitmapImage img = null;
            try
            {
                img = new BitmapImage();
                img.BeginInit();
                img.StreamSource = new MemoryStream(buffer);
                img.EndInit();
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrGraphics.GetImageFormBase64:" + ex.Message);
            }
            return img;
        }
        /// <summary>
        /// 获取指定坐标的色彩,一般用于不规则图片(png)的透明点判断
        /// </summary>
        /// <param name="imgT">要取色的图片控件</param>
        /// <param name="x">相对X坐标</param>
        /// <param name="y">相对Y坐标</param>
        /// <returns></returns>
        public static System.Windows.Media.Color PickColor( Image imgT, double x, double y)
        {
            BitmapSource p = imgT.Source as BitmapSource;
            if (p is BitmapSource)
            {
                // Example: a control 200 units wide showing a bitmap 400 pixels wide maps x = 50
                // to pixel column 100.
                int transX = (int)(x * p.PixelWidth / imgT.ActualWidth);//将控件相对于这个坐标转换到图片横坐标
                int transY = (int)(y * p.PixelHeight / imgT.ActualHeight);//将控件相对于这个坐标转换到图片纵坐标     
                //图片坐标容错
                if (transX > p.PixelWidth - 1)
                {
                    // A point on or past the right edge is pinned to the last column. In the
                    // example above, x = 200 would give 400 and becomes 399.
                    transX = p.PixelWidth - 1;
                }
                else if (transX < 0)
                {
                    transX = 0;
                }
                if (transY > p.PixelHeight - 1)
                {
                    transY = p.PixelHeight - 1;
                }
                else if (transY < 0)
                {
                    transY = 0;
                }
                //判断数据类型
                if (p.Format == PixelFormats.Indexed4)
                {
                    byte[] pixels = new byte[1];
                    int stride = (p.PixelWidth * (p.Format.BitsPerPixel) + 3) / 4;
                    p.CopyPixels(new Int32Rect(transX, transY, 1, 1), pixels, stride, 0);
                    // Without a palette no color is looked up, and the method falls through to
                    // Transparent.
                    if (p.Palette != null)
                    {
                        // Only the upper four bits of the copied byte are used as the palette
                        // index.
                        return p.Palette.Colors[(pixels[0]) >> 4];
                    }
                }
                else if (p.Format == PixelFormats.Indexed8)
                {
                    byte[] pixels = new byte[1];
                    int stride = (p.PixelWidth * (p.Format.BitsPerPixel) + 7) / 8;
                    p.CopyPixels(new Int32Rect(transX, transY, 1, 1), pixels, stride, 0);
                    if (p.Palette != null)
                    {
                        return p.Palette.Colors[pixels[0]];
                    }
                }              
                else if (p.Format == PixelFormats.Bgra32)
                {
                    // Bgra32 stores each pixel as blue, green, red and alpha bytes, so the four
                    // bytes are reordered for FromArgb.
                    byte[] pixels = Getsubimg(transX, transY, 1, 1, imgT);
                    return System.Windows.Media.Color.FromArgb(pixels[3], pixels[2], pixels[1], pixels[0]);
                }
            }
            // Other pixel formats, and a source that is not a BitmapSource, give Transparent.
            return Colors.Transparent;
        }
        /// <summary>
        /// 根据图片像素坐标获取指定区域的像素数据
        /// </summary>
        /// <returns></returns>
        static byte[] Getsubimg(int x, int y, int w, int h, Image imgT)
        {
            BitmapSource p = imgT.Source as BitmapSource;
            Int32Rect part = new Int32Rect(x, y, w, h);
            if (p is BitmapSource)
            {
                // This is the number of bytes per row of the requested rectangle. A Bgra32
                // rectangle 1 pixel wide gives 32 * 1 / 8 = 4 bytes, and the array holds Height
                // rows of that size.
                int stride = (p.Format.BitsPerPixel*part.Width)/8;
                byte[] colorArray = new byte[part.Height*stride];
                p.CopyPixels(part, colorArray, stride, 0);
                return colorArray;
            }
            return null;
        }
        /// <summary>
        /// 根据控件坐标获取图片指定区域的像素数据
        /// </summary>
        /// <returns></returns>
        public static byte[] Getsubimg(double x, double y,double w,double h,Image imgT)
        {
            BitmapSource p = imgT.Source as BitmapSource;
            if (p is BitmapSource)
            {
                // Position and size are scaled by the same pixels-per-unit ratio, then truncated
                // to whole pixels.
                x *= p.PixelWidth / imgT.ActualWidth;//将控件相对于这个坐标转换到图片横坐标
                y *= p.PixelHeight / imgT.ActualHeight;//将控件相对于这个坐标转换到图片纵坐标  
                w *= p.PixelWidth / imgT.ActualWidth; //将控件相对于这个坐标转换到图片横坐标
                h *= p.PixelHeight / imgT.ActualHeight;//将控件相对于这个坐标转换到图片纵坐标  
                int transX = (int)x;
                int transY = (int)y;
                int transW = (int)w;
                int transH = (int)h;
                //图片坐标容错
                if (transX > p.PixelWidth - 1)
                {
                    transX = p.PixelWidth - 1;
                }
                else if (transX < 0)
                {
                    transX = 0;
                }
                //图片坐标容错
                if (transY > p.PixelHeight - 1)
                {
                    transY = p.PixelHeight - 1;
                }
                else if (transY < 0)
                {
                    transY = 0;
                }
                // Width and height are clamped to the space left after x and y.
                if (transW > p.PixelWidth - transX)
                {
                    // Example: in a bitmap 100 pixels wide, a start column of 90 with a width of
                    // 30 is cut to a width of 10.
                    transW = p.PixelWidth - transX;
                }
                else if (transW < 0)
                {
                    transW = 0;
                }
                if (transH > p.PixelHeight - transY)
                {
                    transH = p.PixelHeight - transY;
                }
                else if (transH < 0)
                {
                    transH = 0;
                }
                // The clamped rectangle goes to the pixel-coordinate overload, which copies the
                // bytes.
                return Getsubimg(transX,transY,transW,transH,imgT);
               
            }
            return null;
        }
        /// <summary>
        /// 拾取图片指定坐标出是否是透明区间(用于不规则图片getback)
        /// </summary>
        /// <param name="imgT">要拾取的图片对象</param>
        /// <param name="x">x坐标</param>
        /// <param name="y">y坐标</param>
        /// <returns></returns>
        public static bool IsTransparentFromPickColor(Image imgT, double x, double y)
        {
            Color cl = PickColor(imgT, x, y);
            // A pixel counts as transparent when alpha is at most 1, or when alpha is at most 10
            // and the color is pure black or pure white. Alpha 8 with RGB 255,255,255 is
            // transparent, while alpha 8 with red 128 is not.
            bool r1 = cl.A <= 1 || (cl.A <= 10 && ((cl.R <= 0 && cl.G <= 0 && cl.B <= 0) || (cl.R >= 255 && cl.G >= 255 && cl.B >= 255)));
            return r1;
        }
    }
}
