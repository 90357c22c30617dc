/*
 * Holds a user's name as its single writable property.
 */
namespace Client.EntityModels.Login
{
    public class UserModel
    {
        public string UserName { get; set; }
    }
}
