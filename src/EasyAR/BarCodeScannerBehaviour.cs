/*
 * An empty subclass of BarCodeScannerBaseBehaviour; the base class supplies all its behaviour.
 */
namespace EasyAR
{
    public class BarCodeScannerBehaviour : BarCodeScannerBaseBehaviour
    {
    }
}
