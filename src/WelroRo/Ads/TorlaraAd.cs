/*
 * Holds one ad parsed from an image file name: its id, date window, frequency cap and campaign
 * name, plus the download and load flags that the campaign, downloader and cache read and set.
 * FromImageFilePath builds an ad. DetermineAdValidity and then DetermineAdStatus refresh its
 * validity and its on-disk state. OnDownloaded, OnLoadingBegin and OnLoaded then carry it from a
 * file on disk to a loaded texture. Index maps the one-based id onto a slot in the campaign's
 * array, and TorlaraAdDownloadResultValues is a small success-or-fail record keyed by ad id.
 */
using UnityEngine;
using System;
using WelroRo.Utils;
using System.IO;
using WelroRo.Local;
using WelroRo.Ads;

namespace WelroRo.Ads
{
    public class TorlaraAd
    {
        /// <summary>
        /// Full path exactly as passed to FromImageFilePath; fileName below is its last '/'
        /// segment, and that is what LocalPath and Equals use.
        /// </summary>
        string serverPath;
        string fileName;

        int id;
        DateTime startDate;
        DateTime endDate;
        int frequencyCap;
        string campaignName;

        /// <summary>
        /// Filled by OnLoaded when TorlaraCache finishes reading the file, or replaced directly
        /// through the _Texture setter.
        /// </summary>
        Texture2D _texture;

        /// <summary>
        /// Set only by SetupShader, which leaves each one unchanged (null at first) when none of
        /// its listed shader names is found.
        /// </summary>
        Shader unlitShader;
        Shader litShader;

        TorlaraAdTextureType textureType;

        /// <summary>
        /// isValid comes from DetermineAdValidity, and isDownloaded from the disk check or
        /// OnDownloaded; isLoading and isLoaded bracket a texture load. TorlaraCache starts a load
        /// only for an ad that is downloaded and valid and is neither loading nor loaded.
        /// </summary>
        bool isValid;
        bool isDownloaded;
        bool isLoaded;
        bool isLoading;

        Task setToDownloadTask;

        /// <summary>
        /// Private, so outside code gets ads only through FromImageFilePath or the copy
        /// constructor.
        /// </summary>
        TorlaraAd() { }

        /// <summary>
        /// Copies the parsed values, the flags and the texture type; the Texture2D is a reference
        /// type, so both ads share the same texture object.
        /// </summary>
        public TorlaraAd(TorlaraAd ad)
        {
            this.serverPath = ad.serverPath;
            this.fileName = ad.fileName;
            this.id = ad.id;
            this.startDate = ad.startDate;
            this.endDate = ad.endDate;
            this.frequencyCap = ad.frequencyCap;
            this.campaignName = ad.campaignName;
            this._texture = ad._texture;
            this.isValid = ad.IsValid;
            this.isDownloaded = ad.isDownloaded;
            this.isLoaded = ad.isLoaded;
            this.isLoading = ad.isLoading;
            this.textureType = ad.textureType;
        }

        //The convention that the script server expects is the following
        //<id>_<start_date>_<end_date>_<frequency_cap>_<campaign_name>.png
        public static TorlaraAd FromImageFilePath(string serverPath)
        {
            // Example: "cdn/ads/3_S_E_5_summer.png" gives fileName "3_S_E_5_summer.png", id 3, cap
            // 5 and campaign name "summer.png" with its extension kept, because only '_' splits
            // the name; S and E go through ToHumanTime.
            TorlaraAd torlaraAd = new TorlaraAd();
            
            string[] splitString = serverPath.Split(new char[] { '/' });

            torlaraAd.serverPath = serverPath;
            torlaraAd.fileName = splitString[splitString.Length - 1];

            string[] splitFileName = torlaraAd.fileName.Split(new char[] { '_' });

            // A name with fewer than five '_' segments throws IndexOutOfRangeException, and a
            // non-numeric id or cap makes int.Parse throw FormatException; text after a fifth '_'
            // is dropped.
            torlaraAd.id = int.Parse(splitFileName[0]);
            torlaraAd.startDate = splitFileName[1].ToHumanTime();
            torlaraAd.endDate = splitFileName[2].ToHumanTime();
            torlaraAd.frequencyCap = int.Parse(splitFileName[3]);
            torlaraAd.campaignName = splitFileName[4];

            return torlaraAd;
        }

        [Obsolete]
        public void SetupShader()
        {
            TorlaraConsole.Log("Shader");

            Shader textureShader;
            Shader diffuseShader;

            // Each branch keeps the first shader name that Shader.Find resolves. Opaque gets an
            // unlit texture shader plus Diffuse, and any other type gets the transparent variants
            // of both.
            if(textureType == TorlaraAdTextureType.Opaque)
            {
                textureShader = Shader.Find("Unlit/Texture");
                if (textureShader != null)
                {
                    unlitShader = textureShader;
                }
                else
                {
                    textureShader = Shader.Find("Legacy/Unlit/Texture");
                    if (textureShader != null)
                    {
                        unlitShader = textureShader;
                    }
                    else
                    {
                        textureShader = Shader.Find("Legacy Shaders/Unlit/Texture");
                        if (textureShader != null)
                        {
                            unlitShader = textureShader;
                        }
                    }
                }

                diffuseShader = Shader.Find("Diffuse");
                if (diffuseShader != null)
                {
                    litShader = diffuseShader;
                }
            }
            else
            {

                textureShader = Shader.Find("Unlit/Transparent");
                if (textureShader != null)
                {
                    unlitShader = textureShader;
                }
                else
                {
                    textureShader = Shader.Find("Legacy/Unlit/Transparent");
                    if (textureShader != null)
                    {
                        unlitShader = textureShader;
                    }
                    else
                    {
                        textureShader = Shader.Find("Legacy Shaders/Unlit/Transparent");
                        if (textureShader != null)
                        {
                            unlitShader = textureShader;
                        }
                    }
                }

                diffuseShader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
                if (diffuseShader != null)
                {
                    litShader = diffuseShader;
                }
                else
                {
                    diffuseShader = Shader.Find("Legacy Shaders/Diffuse/Transparent");
                    if(diffuseShader != null)
                    {
                        litShader = diffuseShader;
                    }
                    else
                    {
                        diffuseShader = Shader.Find("Transparent/Diffuse");
                        if (diffuseShader != null)
                        {
                            litShader = diffuseShader;
                        }
                        else
                        {
                            diffuseShader = Shader.Find("Diffuse/Transparent");
                            if (diffuseShader != null)
                            {
                                litShader = diffuseShader;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Compares campaign name, file name and both dates; id and cap are checked only through
        /// the file name they are parsed from. This is an overload, not an override of
        /// object.Equals, so == and collections don't use it, and a null argument throws.
        /// </summary>
        public bool Equals(TorlaraAd otherAd)
        {
            if (this.campaignName != otherAd.campaignName)
            {
                return false;
            }

            if (this.fileName != otherAd.fileName)
            {
                return false;
            }

            if (this.startDate != otherAd.startDate)
            {
                return false;
            }

            if (this.endDate != otherAd.endDate)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rechecks the file on disk and clears isLoaded so the cache will read the texture again.
        /// Validity is not recomputed here: the result is whatever the last DetermineAdValidity
        /// left, or false if it never ran.
        /// </summary>
        public bool DetermineAdStatus()
        {
            isDownloaded = false;
            if (IsAdFileDownloaded())
            {
                isDownloaded = true;
            }

            isLoaded = false;

            if (!isValid)
            {
                return false;
            }

            return true;
        }

        public bool DetermineAdValidity()
        {
            isValid = false;
            // The current UTC time is tested against the window parsed from the file name.
            if (TorlaraTime.IsDateInRange(DateTime.UtcNow, startDate, endDate))
            {
                isValid = true;
            }

            return isValid;
        }

        public void OnDownloaded()
        {
            isDownloaded = true;
        }

        /// <summary>
        /// Setting isLoading stops TorlaraCache from scheduling this ad again while its file is
        /// still being read.
        /// </summary>
        public void OnLoadingBegin()
        {
            isLoading = true;
            isLoaded = false;
        }

        public void OnLoaded(Texture2D texture)
        {
            isLoading = false;
            isLoaded = true;
            _texture = texture;
        }

        public override string ToString()
        {
            return "Server path: " + serverPath +
                " \nFile name : " + FileName +
                " \nIs Valid : " + isValid +
        "\nID : " + id +
        " \nStart date : " + startDate +
        " \nEnd date: " + endDate +
        " \nFrequency cap : " + frequencyCap +
        " \nCampaign name : " + campaignName +
        " \nTexture Type : " + textureType;
        }

        public string ServerPath
        {
            get
            {
                return serverPath;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
        }

        public int ID
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Ids are one-based: id 1 maps to slot 0. TorlaraCampaign.AdDownloaded indexes its array
        /// with this, so it hits the right ad only when ids run 1..n in sorted order; id 0 gives
        /// -1.
        /// </summary>
        public int Index
        {
            get
            {
                return id - 1;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
        }

        public string CampaignName
        {
            get
            {
                return campaignName;
            }
        }

        public Texture2D _Texture
        {
            get
            {
                return _texture;
            }
            set
            {
                _texture = value;
            }
        }

        public String LocalPath
        {
            get
            {
                // Plain string concatenation inserts no separator, so the directory string has to
                // carry its own trailing one.
                return TorlaraLocalPaths.hermesDirectory + fileName;
            }
        }

        bool IsAdFileDownloaded()
        {
            if (File.Exists(LocalPath))
            {
                return true;
            }

            return false;
        }

        public bool IsValid
        {
            get
            {
                return isValid;
            }
        }

        public bool IsDownloaded
        {
            get
            {
                return isDownloaded;
            }
        }

        public bool IsLoaded
        {
            get
            {
                return isLoaded;
            }
        }

        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
        }

        public TorlaraAdTextureType TextureType
        {
            get
            {
                return textureType;
            }
        }

        public Shader UnlitShader
        {
            get
            {
                return unlitShader;
            }
        }

        public Shader LitShader
        {
            get
            {
                return litShader;
            }
        }
    }

    /// <summary>
    /// The private constructor means instances come only from Success or Fail, each pairing a flag
    /// with the ad id.
    /// </summary>
    public class TorlaraAdDownloadResultValues
    {
        public bool success;
        public int id;

        TorlaraAdDownloadResultValues() { }

        public static TorlaraAdDownloadResultValues Success(int id)
        {
            TorlaraAdDownloadResultValues resultValue = new TorlaraAdDownloadResultValues();
            resultValue.success = true;
            resultValue.id = id;

            return resultValue;
        }

        public static TorlaraAdDownloadResultValues Fail(int id)
        {
            TorlaraAdDownloadResultValues resultValue = new TorlaraAdDownloadResultValues();
            resultValue.success = false;
            resultValue.id = id;

            return resultValue;
        }
    }
}
