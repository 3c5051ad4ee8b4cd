namespace Act46FormsModel.BusinessObjects
{
    public class RoleModel
    {
        public int RoleId { get; set; }
        public string RoleName { get; set; }
        public string Description { get; set; }
        public bool AnwenderLoeschen { get; set; }
        public bool AnwenderAnlegen { get; set; }
        public bool PasswordAendern { get; set; }
        public bool Benutzerverwaltung { get; set; }
        public bool Auslesung { get; set; }
        public bool DatenExport { get; set; }
        public bool EinstAendern { get; set; }
        public bool Protokol { get; set; }
    }
}
