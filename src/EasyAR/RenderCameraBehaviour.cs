/*
 * An empty subclass of RenderCameraBaseBehaviour; the base class supplies all its behaviour.
 */
namespace EasyAR
{
    public class RenderCameraBehaviour : RenderCameraBaseBehaviour
    {
    }
}
