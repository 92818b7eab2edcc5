/*
 * Holds the application's configuration: the poker networks with their clients, two URLs, a list
 * of named player icons, and a product name read from the library assembly. Icons are looked up
 * either by exact name or by pixels: FindIcon runs CompareImage on each icon's IconCopy against a
 * captured bitmap. Assigning Icons renames empty and repeated names so the names set through it
 * come out distinct, while AddIcon refuses a name already present instead of renaming it.
 * GetPokerClient walks the networks and their clients to resolve a network and client id pair.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SmartBuddyLibrary.Properties;

namespace SmartBuddyLibrary
{
    public class SmartBuddyConfig
    {
        /// <summary>
        /// Left null until assigned; GetPokerClient checks for null before walking it.
        /// </summary>
        private PokerNetwork[] pokerNetworks;
        /// <summary>
        /// Backing list for Icons; the property hands out array copies, so changes go through
        /// AddIcon or a full reassignment of Icons.
        /// </summary>
        private List<PlayerIcon> icons = new List<PlayerIcon>();
        private string updateSettingsURL = String.Empty;
        private string registrationURL = String.Empty;

        public SmartBuddyConfig()
        {
        }

        public PlayerIcon GetPlayerIcon(string name)
        {
            // Returns the first icon whose name matches exactly, with case-sensitive string
            // equality, or null when none does.
            for (int i = 0; i < icons.Count; i++)
                if (icons[i].Name == name)
                    return icons[i];
            return null;
        }

        // Deprecated - backward compatibility
        public void ResetServerData()
        {
        }

        public string UpdateSettingsURL
        {
            get { return updateSettingsURL; }
            set { updateSettingsURL = value; }
        }

        public string RegistrationURL
        {
            get { return registrationURL; }
            set { registrationURL = value; }
        }

        public string ProductName
        {
            get
            {
                // GetExecutingAssembly is the assembly holding this class, so the name comes from
                // this library's AssemblyProduct attribute; an empty string is returned when the
                // attribute is absent.
                object[] custumAttributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
                if (custumAttributes.Length > 0)
                    return ((System.Reflection.AssemblyProductAttribute)custumAttributes[0]).Product;
                else
                    return "";
            }
            // The value is discarded, so the getter always reports the attribute.
            set { }
        }

        public PokerNetwork[] PokerNetworks
        {
            get { return pokerNetworks; }
            set { pokerNetworks = value; }
        }

        public bool IsNameExists(string name)
        {
            // Exact, case-sensitive match over the icon list; AddIcon relies on it to refuse
            // duplicates.
            foreach (PlayerIcon icon in icons)
                if (icon.Name == name)
                    return true;
            return false;
        }

        public PlayerIcon[] Icons
        {
            // A new array on each call; replacing its elements does not change the stored list,
            // though the PlayerIcon objects themselves are shared.
            get { return icons.ToArray();}
            set
            {
                // The old contents are dropped before the new ones go in, so assigning null leaves
                // the list empty.
                icons.Clear();
                if(value != null)
                {
                    // Maps each name seen so far to the last suffix handed out for it.
                    Dictionary<string, int> iconsList = new Dictionary<string, int>();
                    // The passed icons themselves are stored, and their Name values are rewritten
                    // in place below.
                    icons.AddRange(value);

                    int iconVersion;
                    foreach (PlayerIcon icon in icons)
                    {
                        // Empty names get the resource default first, so several unnamed icons are
                        // then numbered like any repeated name.
                        if (String.IsNullOrEmpty(icon.Name))
                            icon.Name = Resources.text_default_player_icon_name;

                        iconVersion = 0;
                        // A repeated name gets a numeric suffix: three icons named "Ace" become
                        // "Ace", "Ace2" and "Ace3". The counter is kept under the base name, and
                        // the suffixed name is also recorded so a later icon with that exact name
                        // is renumbered too. A suffix already taken by another icon is skipped.
                        if (iconsList.TryGetValue(icon.Name, out iconVersion))
                        {
                            do
                                iconVersion++;
                            while (iconsList.ContainsKey(String.Format("{0}{1}", icon.Name, iconVersion)));
                            iconsList[icon.Name] = iconVersion;
                            icon.Name = String.Format("{0}{1}", icon.Name, iconVersion);
                        }
                        // Records the final name, suffixed or not, with counter 1, so its next
                        // duplicate starts by trying suffix 2.
                        iconsList.Add(icon.Name, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Comparison of two images. The bitmaps are compared fully - all RGB bits, but not and alpha.
        /// So compared images will be similar if they are visually identical.
        /// </summary>
        /// <param name="image1">First image</param>
        /// <param name="image2">Second image</param>
        /// <returns>True if images are same</returns>
        public static bool CompareImage(Bitmap image1, Bitmap image2)
        {
            bool compareResult = false;

            // Locking with Format32bppRgb gives four bytes per pixel whatever the source format,
            // so each int in the buffer holds one pixel.
            System.Drawing.Imaging.BitmapData image1Data = image1.LockBits(
                                                new Rectangle(0, 0, image1.Width, image1.Height),
                                                System.Drawing.Imaging.ImageLockMode.ReadOnly,
                                                System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            if(image1Data != null)
            {
                // Stride is the byte length of one row, so height times stride covers the locked
                // area: a 16 by 16 icon gives 16 times 64, 1024 bytes, or 256 ints.
                int image1Bytes = image1Data.Height * image1Data.Stride;
                int[] image1Buffer = new int[image1Bytes / 4];
                System.Runtime.InteropServices.Marshal.Copy(image1Data.Scan0, image1Buffer, 0, image1Bytes / 4);

                System.Drawing.Imaging.BitmapData image2Data = image2.LockBits(
                                                    new Rectangle(0, 0, image2.Width, image2.Height),
                                                    System.Drawing.Imaging.ImageLockMode.ReadOnly,
                                                    System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                if(image2Data != null)
                {
                    int image2Bytes = image2Data.Height * image2Data.Stride;
                    int[] image2Buffer = new int[image2Bytes / 4];
                    System.Runtime.InteropServices.Marshal.Copy(image2Data.Scan0, image2Buffer, 0, image2Bytes / 4);
                    
                    // Bitmaps whose locked areas differ in byte size stay unequal without any
                    // pixel being compared.
                    if (image1Bytes == image2Bytes)
                    {
                        compareResult = true;
                        // Walks from the last pixel backwards and stops at the first difference;
                        // the mask keeps only the low 24 colour bits of each pixel.
                        for (int i = image1Buffer.Length - 1; (i >= 0) && (compareResult != false); i--)
                            compareResult = ((image1Buffer[i] & 0x00ffffff) == (image2Buffer[i] & 0x00ffffff));
                    }

                    // Each bitmap is unlocked only on the path where its lock was obtained, the
                    // second before the first.
                    image2.UnlockBits(image2Data);
                }
                image1.UnlockBits(image1Data);
            }
            return compareResult;
        }

        public PlayerIcon FindIcon(Bitmap bitmap)
        {
            PlayerIcon findedIcon = null;
            foreach (PlayerIcon icon in icons)
            {
                // The captured bitmap is matched against IconCopy, not Icon; the first icon in
                // list order that matches wins, and null is returned when none does.
                if (CompareImage((Bitmap)icon.IconCopy, bitmap))
                {
                    findedIcon = icon;
                    break;
                }
            }
            return findedIcon;
        }

        public bool AddIcon(PlayerIcon icon)
        {
            // Unlike assigning Icons, a repeated name is refused here rather than suffixed, and
            // the list is left unchanged.
            if (IsNameExists(icon.Name))
                return false;

            icons.Add(icon);
            return true;
        }

        /// <summary>
        /// A pokerNetworkId of -1 searches every network, and the first client with the given id in
        /// network order is returned, so when clients on several networks share that id the
        /// earliest network wins. Networks whose client array is null are skipped.
        /// </summary>
        public PokerClient GetPokerClient(int pokerNetworkId, int pokerClientId)
        {
            if (pokerNetworks != null)
            {
                foreach (PokerNetwork pokerNetwork in pokerNetworks)
                {
                    if (pokerNetwork.PokerClients != null)
                    {
                        // Если указан pokerNetworkId, то будем проверять его
                        if ((pokerNetworkId == -1) ||
                            (pokerNetwork.PokerNetworkId == pokerNetworkId))
                        {
                            foreach (PokerClient pokerClient in pokerNetwork.PokerClients)
                                if (pokerClient.PokerClientId == pokerClientId)
                                    return pokerClient;
                        }
                    }
                }
            }

            return null;
        }
    }
}
