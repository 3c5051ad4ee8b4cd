namespace Act46FormsModel.BusinessObjects
{
    public class UsersRolesModel
    {
        public int UserId { get; set; }
        public string Name { get; set; }
        public string RoleName { get; set; }
    }
}
