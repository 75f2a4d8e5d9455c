// list of users (recommendation slots); the same list as the friend lists
public class UserInfoList : FriendList
{
}
