/*
 * An empty subclass of AugmenterBaseBehaviour; the base class supplies all its behaviour.
 */
namespace EasyAR
{
    public class AugmenterBehaviour : AugmenterBaseBehaviour
    {
    }
}
