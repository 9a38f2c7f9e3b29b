/*
 * Callback interface that receives an NPResult after a plate action is performed.
 */
namespace WELVIVIK
{
    public interface INPPlateListener : INPListenerType
    {
        void OnActionPerformedResult(NPResult npResult);
    }
}
