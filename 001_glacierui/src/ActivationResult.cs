/// <summary>
/// What the licence server's answer was found to be (ConfigStore.FindKey). SetDir is the accepted
/// answer; an answer that matches nothing is Invalid, which has the code of Date, as in the
/// lookup of the other part.
/// </summary>
public enum ActivationResult
{
    SetDir = 0,
    Endpoint = 1,
    SimpDB = 2,
    Region = 3,
    IsCulture = 4,
    Date = 5,
    FileDetails = 6,
    IsJamon = 7,
    Reserved = 8,
    Invalid = 5,

    // The names the licence window calls these by.
    b = Endpoint,
    c = SimpDB,
    d = Region,
    e = IsCulture,
    g = FileDetails,
    h = IsJamon,
    i = Reserved,

    // No answer imported yet.
    None = 9
}
