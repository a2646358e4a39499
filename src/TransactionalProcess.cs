/// <summary>
/// 1 while a transaction is under way, 0 otherwise.
/// </summary>
public class TransactionalProcess
{
    public static int isActive = 0;
}
