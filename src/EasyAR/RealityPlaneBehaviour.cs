/*
 * An empty subclass of RealityPlaneBaseBehaviour; the base class supplies all its behaviour.
 */
namespace EasyAR
{
    public class RealityPlaneBehaviour : RealityPlaneBaseBehaviour
    {
    }
}
