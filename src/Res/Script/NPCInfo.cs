public class NPCInfo
{
}
