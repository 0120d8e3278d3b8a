/// <summary>
/// Selection contract: set a data reference, report availability as bool, submit.
/// </summary>
public interface ISelection 
{
    void SetDataReference();
    bool OnCheckDataAvailability();
    void OnSubmitSelection();
}
