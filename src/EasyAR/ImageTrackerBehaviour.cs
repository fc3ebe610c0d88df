/*
 * An empty subclass of ImageTrackerBaseBehaviour; the base class supplies all its behaviour.
 */
namespace EasyAR
{
    public class ImageTrackerBehaviour : ImageTrackerBaseBehaviour
    {
    }
}
