namespace Act46FormsModel.BusinessObjects
{
    public class UserModel
    {
        public int UserId { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public int RoleId { get; set; }
    }
}
