/*
 * Declares an image-result callback marked non-CLS-compliant because its imageId parameter is an
 * unsigned uint.
 */
using System;
using PrideMex.Util;

namespace PrideMex.Hosting
{
    [CLSCompliant(false)]
    public delegate void ScGetImageEventHandler(uint imageId, 
                                                object cookie,
                                                GetImageByIdResult result);
}
