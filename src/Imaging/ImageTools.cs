namespace GarriTor.Imaging
{
    /// <summary>
    /// Calls the IPP static init on each construction, so create one before using other IPP-backed
    /// imaging code.
    /// </summary>
    public class ImageTools
    {
        unsafe public ImageTools()
        {
            //Must be manually inlined since C#/CLI does not init static constructors
            Ipp.ippStaticInit();
        }
    }
}
