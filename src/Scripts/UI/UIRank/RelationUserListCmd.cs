public class RelationUserListCmd
{
}
