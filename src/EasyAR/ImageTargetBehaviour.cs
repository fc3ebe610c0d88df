/*
 * An empty subclass of ImageTargetBaseBehaviour; the base class supplies all its behaviour.
 */
namespace EasyAR
{
    public class ImageTargetBehaviour : ImageTargetBaseBehaviour
    {
    }
}
