/*
 * Carries a creation status together with a height and width. All three values are fixed at
 * construction and read back only through internal getters. The type is marked serializable.
 */
using System;

namespace PrideMex.Hosting
{
    [Serializable]
    public class CreatePropertyInfo
    {
        private CreatePropertyStatus _propertyStatus;
        private int _height;
        private int _width;
        /// <summary>
        /// This status-only form leaves both Height and Width at 0, so readers get a zero size
        /// rather than a real one.
        /// </summary>
        internal CreatePropertyInfo(CreatePropertyStatus status)
        {
            this._propertyStatus = status;
            this._height = 0;
            this._width = 0;
        }

        internal CreatePropertyInfo(CreatePropertyStatus status, int height, int width)
        {
            this._propertyStatus = status;
            this._height = height;
            this._width = width;
        }

        internal CreatePropertyStatus CreatePropertyStatus
        {
            get
            {
                return this._propertyStatus;
            }
        }

        internal int Height
        {
            get
            {
                return this._height;
            }
        }

        internal int Width
        {
            get
            {
                return this._width;
            }
        }
    }
}
