/*
 * An empty subclass of VideoPlayerBaseBehaviour; the base class supplies all its behaviour.
 */
namespace EasyAR
{
    public class VideoPlayerBehaviour : VideoPlayerBaseBehaviour
    {
    }
}
