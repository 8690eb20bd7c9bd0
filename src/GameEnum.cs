/// <summary>
/// eFour is declared first, so it is the default for an unset value.
/// </summary>
public enum EColumns {
    eFour,
    eThree,
    eFive
}

public enum EDataType {
    eBegin,
    eResult,
    ePrompt,
    eInfoLevel,
    eNULL
}
