/*
 * An empty subclass of CameraDeviceBaseBehaviour; the base class supplies all its behaviour.
 */
namespace EasyAR
{
    public class CameraDeviceBehaviour : CameraDeviceBaseBehaviour
    {
    }
}
