/*
 * Builds one promotion entry from a string-keyed dictionary and loads the image its type calls
 * for. The image comes from a PNG cached under persistentDataPath or, when there is none, from a
 * download that then writes the cache. Exist, GetFileName and LinkToHash map a URL to its cache
 * file, SaveImage writes it, and AssignTexture chooses between the two paths and fills one of
 * three texture fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PRIDALIN.Promotion
{
    [Serializable]
    public class PRIDALINPromotionElement
    {
        public string PackageID;
        public string DisplayType, AdsType, Url;
        public string ButtonColor, ButtonTextColor, ButtonText, HeaderColor, HeaderTextColor, HeaderText, BackgroundColor, BackgroundTextColor, BackgroundMessage, GameName, PackageName;
        public string ImageURL, ImageLogoURL, BannerImageURL;
        public Texture2D Image_Texture, ImageLogo_Texture, Banner_Texture;

        public bool IsBanner;
        public bool IsHTMLView;

        public string StoreURL;
        public bool IsStoreORLink;
        public float RefreshSecond;

        /// <summary>
        /// Reads fields in a fixed order. Only PackageID, IsStoreORLink, RefreshSecond and
        /// PackageName have their own guards; any other missing key ends construction in the outer
        /// catch, leaving later fields at default and loading no image.
        /// </summary>
        public PRIDALINPromotionElement(Dictionary<string, object> DicEnvelop)
        {
            try
            {
                //while pulling on of the parameter is null gets catched and nothing happen
                try
                {
                    PackageID = SafeString(DicEnvelop["PackageID"]);
                }
                catch { }
                DisplayType = SafeString(DicEnvelop["DisplayType"]);
                AdsType = SafeString(DicEnvelop["AdsType"]);

                Url = SafeString(DicEnvelop["Url"]);

                ButtonColor = SafeString(DicEnvelop["ButtonColor"]);
                ButtonTextColor = SafeString(DicEnvelop["ButtonTextColor"]);
                ButtonText = SafeString(DicEnvelop["ButtonText"]);

                HeaderColor = SafeString(DicEnvelop["HeaderColor"]);
                HeaderTextColor = SafeString(DicEnvelop["HeaderTextColor"]);
                HeaderText = SafeString(DicEnvelop["HeaderText"]);

                BackgroundColor = SafeString(DicEnvelop["BackgroundColor"]);
                BackgroundTextColor = SafeString(DicEnvelop["BackgroundTextColor"]);
                BackgroundMessage = SafeString(DicEnvelop["BackgroundMessage"]);

                GameName = SafeString(DicEnvelop["GameName"]);

                StoreURL = SafeString(DicEnvelop["StoreURL"]);
                try
                {
                    // Exact, case-sensitive match: only the string "true" sets it, unlike IsBanner
                    // and IsHTMLView below.
                    IsStoreORLink = DicEnvelop["IsStoreORLink"].ToString() == "true" ? true : false;
                }
                catch { }

                try
                {
                    // A missing or non-numeric value leaves RefreshSecond at 0.
                    RefreshSecond = float.Parse(DicEnvelop["RefreshSecond"].ToString());
                }
                catch { }

                try
                {
                    PackageName = SafeString(DicEnvelop["PackageName"]);
                }
                catch { }
                ImageURL = SafeString(DicEnvelop["ImageURL"]);

                ImageLogoURL = SafeString(DicEnvelop["ImageLogoURL"]);
                BannerImageURL = SafeString(DicEnvelop["BannerImageURL"]);

                // Lower-cased before comparing, so "True" also counts; a null value throws at
                // ToLower and ends construction through the outer catch.
                IsBanner = SafeString(DicEnvelop["IsBanner"]).ToLower() == "true";
                IsHTMLView = SafeString(DicEnvelop["IsHTMLView"]).ToLower() == "true";

                // HTML-view entries load no image. Otherwise the banner image is loaded when
                // IsBanner is set, plus the main image for AdsType "2" or the logo for AdsType
                // "3". URLs of 5 characters or fewer are skipped.
                if (!IsHTMLView)
                {
                    if (IsBanner && BannerImageURL != null && BannerImageURL.Length > 5)
                    {
                        AssignTexture(BannerImageURL, toTex: 3);
                    }

                    if (AdsType == "2" && ImageURL != null && ImageURL.Length > 5)
                    {
                        AssignTexture(ImageURL, toTex: 1);
                    }

                    if (AdsType == "3" && ImageLogoURL != null && ImageLogoURL.Length > 5)
                    {
                        AssignTexture(ImageLogoURL, toTex: 2);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Converts any value to text and passes null through as null instead of throwing.
        /// </summary>
        private string SafeString(object data)
        {
            if (data == null)
            {
                return null;
            }

            return data.ToString();
        }

        /// <summary>
        /// this check if the link exist in phone memory
        /// </summary>
        /// <param name="link">the link in website</param>
        public static bool Exist(string link)
        {
            string fileName = GetFileName(link);
            return File.Exists(fileName);
        }

        /// <summary>
        /// this get the filename of the converted link
        /// </summary>
        public static string GetFileName(string link)
        {
            string value = Application.persistentDataPath + "/" +
                LinkToHash(link);

            return value;
        }

        /// <summary>
        /// this is convert the link to hash value
        /// </summary>
        public static string LinkToHash(string link)
        {
            // Uses the string's hash code, which can be negative, giving names like
            // "-123_img.tmp".
            return link.GetHashCode() + "_img.tmp";
        }

        /// <summary>
        /// Re-encodes the texture as PNG whatever the source format, so cached files always load
        /// through LoadImage.
        /// </summary>
        public static void SaveImage(string link, Texture2D tex)
        {
            string path = GetFileName(link);
            byte[] bytes = tex.EncodeToPNG();
            File.WriteAllBytes(path, bytes);
            bytes = null;
            System.GC.Collect();
        }

        /// <summary>
        /// toTex picks the target: 1 is Image_Texture, 2 is ImageLogo_Texture, 3 is Banner_Texture;
        /// other values load nothing. A cached file is decoded at once; otherwise the field is set
        /// when the download callback runs.
        /// </summary>
        void AssignTexture(string URL, int toTex)
        {
            if (Exist(URL))
            {
                byte[] imageData = File.ReadAllBytes(GetFileName(URL));
                if (toTex == 1)
                {
                    // Starts at 1x1; LoadImage resizes the texture to the decoded image.
                    Image_Texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                    Image_Texture.LoadImage(imageData);
                }
                else
                    if (toTex == 2)
                    {
                        ImageLogo_Texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                        ImageLogo_Texture.LoadImage(imageData);
                    }
                    else
                        if (toTex == 3)
                        {
                            Banner_Texture = new Texture2D(1, 1, TextureFormat.ARGB32, false); ;
                            Banner_Texture.LoadImage(imageData);
                        }
                imageData = null;
                System.GC.Collect();
            }
            else
            {
                PRIDALIN.PRIDALINHttpClient client = new PRIDALINHttpClient(URL);
                client.GetResponse(delegate(WWW www, bool success)
                {
                    if (success)
                    {
                        if (www.bytes != null)
                        {
                            // The size is counted for any non-null response, even one too small to
                            // use.
                            PRIDALINPromotion.Instance.AddDownloadedSize(www.bytes.Length);
                            // Responses of 10 bytes or fewer are neither decoded nor cached, so
                            // the field stays unset and the next load retries the download.
                            if (www.bytes.Length > 10)
                            {
                                if (toTex == 1)
                                {
                                    Image_Texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                                    www.LoadImageIntoTexture(Image_Texture);

                                    SaveImage(URL, Image_Texture);
                                }
                                else
                                    if (toTex == 2)
                                    {
                                        ImageLogo_Texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                                        www.LoadImageIntoTexture(ImageLogo_Texture);

                                        SaveImage(URL, ImageLogo_Texture);
                                    }
                                    else
                                        if (toTex == 3)
                                        {
                                            Banner_Texture = new Texture2D(1, 1, TextureFormat.ARGB32, false); ;
                                            www.LoadImageIntoTexture(Banner_Texture);

                                            SaveImage(URL, Banner_Texture);
                                        }
                            }
                        }
                    }
                    // Disposed on every callback, including failed ones.
                    www.Dispose();
                });
            }
        }
    }
}
