public class BasicBuff
{
}
