/// <summary>
/// State of a config request (BusinessBehaviorData.RequestUrlState / RequestTextState).
/// </summary>
public enum RequestState
{
    None,
    Requesting,
    RequestSuccess,
    RequestFail,
    RequestTimeOut,
    Error
}
