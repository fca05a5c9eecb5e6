/// <summary>
/// Opcodes of the game-server requests; a reply goes to the handler set for its opcode.
/// </summary>
public enum NetWorkType
{
    VALIDATE_RECEIPT = 1,
    COMPLETE_LEVEL = 2,
    USE_LOCAL_LEVEL = 3,
    FACEBOOK_LOGIN = 4,
}
