namespace PrideMex.Hosting
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Collections;
    using System.Windows.Forms;
    using System.Drawing;

    internal class ControlsImageList
    {
        static ControlsImageList()
        {
            _list = null;
            _resNames = new ArrayList();
        }

        internal static bool IsInitialized()
        {
            return (_list != null);
        }

        /// <summary>
        /// Initializes the image list.
        /// The images are extracted from the manifest of the incoming assembly.
        /// If the manifest contains no images, the internal image list property will return null.
        /// </summary>
        /// <param name="assembly">Assembly with the images to load</param>
        internal static bool Init(Assembly assembly)
        {
            // Returns true whenever the assembly has any manifest resource, even if none of them
            // ends in ".bmp".
            string[] resNames = assembly.GetManifestResourceNames();

            // Names are cleared on every call, but a new ImageList is only created when resources
            // exist, so a call with no resources leaves the old list in place.
            _resNames.Clear();

            // Sort the array so that the entries are in the order that they appear as
            // the EXE is being loaded.  This ensures that the index of the image list will
            // match the index of the image.
            Array.Sort(resNames);

            if (resNames.GetLength(0) > 0)
            {
                _list = new ImageList();

                foreach(string resName in resNames)
                {
                    // Only ".bmp" names are recorded, so a position in _resNames is the index of
                    // the same image in the list.
                    if (resName.EndsWith(".bmp")) 
                    {
                        _resNames.Add(resName);

                        Stream stream = assembly.GetManifestResourceStream(resName);

                        if(stream != null)
                        {
                            Bitmap bitmap = Image.FromStream(stream) as Bitmap;

                            // Each image has the same transparent color (red 255, 0, 0)

                            bitmap.MakeTransparent(Color.Red);

                            _list.Images.Add(bitmap);

                            stream.Close();
                            stream = null;
                        }
                    }    
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first name containing str, so a short str can match an earlier, longer name;
        /// no match returns 0, the same as a match on the first image.
        /// </summary>
        internal static int GetImageIndex(string str) 
        {
            if(_resNames==null) 
                return 0;
            else 
            {
                for(int i=0; i<_resNames.Count; i++)
                    if(((string)_resNames[i]).IndexOf(str)!=-1)
                        return i;
            }
			
            return 0;
        }

        internal static ImageList ImageList
        {
            get { return _list; }
        }		

        private static ImageList _list;
		
        private static ArrayList _resNames= null;
    }
}
