/*
 * Converts between the transfer types in the global BusinessObjects namespace and the model
 * classes in Act46FormsModel.BusinessObjects by copying properties one to one. It keeps no state
 * and needs no call order. The alias inside the namespace makes every BusinessObjects.X resolve to
 * the global namespace. Without it, lookup from Act46FormsModel.DataTransferObjectMapper would
 * reach Act46FormsModel.BusinessObjects first. List methods build a fresh List in source order and
 * return null for a null input. Single-object methods either call the target's positional
 * constructor or fill an object initializer, and overloads are chosen by argument type.
 */
using System;
using System.Collections.Generic;

using Act46FormsModel.BusinessObjects;

namespace Act46FormsModel.DataTransferObjectMapper
{
    using BusinessObjects = global::BusinessObjects;

    /// <summary>
    /// Every method reads only its argument and returns a new or caller-supplied object. Adding a
    /// property to a model and its transfer type means adding it in both directions here, or it
    /// silently keeps its default.
    /// </summary>
    internal static class Mapper
    {
        #region DTO zu BO
        #region Liste DTO
        /// <summary>
        /// IList<<see cref="PlantModel"/>> FromDataTransferObjects(IList<<see cref="BusinessObjects.PlantDaten"/>>)
        /// </summary>
        internal static IList<PlantModel> FromDataTransferObjects(IList<BusinessObjects.PlantDaten> plantDatens)
        {
            // A null source list gives null, not an empty list, so callers must handle both
            // results. An empty source gives an empty list.
            if (plantDatens == null)
            {
                return null;
            }
            // A new list is built on each call, so adding to or removing from the result leaves
            // the source list untouched. String references inside are shared, not cloned.
            IList<PlantModel> dataObject = new List<PlantModel>();
            // Indexed access keeps positions: output element i comes from input element i. A null
            // element throws NullReferenceException on its first property read.
            for (int i = 0; i < plantDatens.Count; i++)
            {
                // Eleven properties are copied by matching name. A property missed here keeps the
                // PlantModel default, for example Gueltig stays true.
                PlantModel businessObject = new PlantModel()
                {
                    PLANT_ID = plantDatens[i].PLANT_ID,
                    FILE_NAME_IDX = plantDatens[i].FILE_NAME_IDX,
                    FILE_NAME = plantDatens[i].FILE_NAME,
                    Nummer = plantDatens[i].Nummer,
                    Hersteller = plantDatens[i].Hersteller,
                    GeraeteIdentifikation = plantDatens[i].GeraeteIdentifikation,
                    FabrikationsNummer = plantDatens[i].FabrikationsNummer,
                    Version = plantDatens[i].Version,
                    GeraeteTyp = plantDatens[i].GeraeteTyp,
                    Gueltig = plantDatens[i].Gueltig,
                    Empfangen = plantDatens[i].Empfangen
                };
                dataObject.Add(businessObject);
            }
            // The list is complete only after the loop, so no partial result is returned.
            return dataObject;
        }
        /// <summary>
        /// IList<<see cref="UserModel"/>> FromDataTransferObjects(IList<<see cref="BusinessObjects.User"/>>)
        /// </summary>
        internal static IList<UserModel> FromDataTransferObjects(IList<BusinessObjects.User> users)
        {
            if (users == null)
            {
                return null;
            }
            // Same pattern as the plant list: one new UserModel per source element, in order.
            IList<UserModel> dataObject = new List<UserModel>();
            for (int i = 0; i < users.Count; i++)
            {
                // Password is copied as it is, together with UserId, Name and RoleId.
                UserModel businessObject = new UserModel()
                {
                    UserId = users[i].UserId,
                    Name = users[i].Name,
                    Password = users[i].Password,
                    RoleId = users[i].RoleId
                };
                dataObject.Add(businessObject);
            }
            return dataObject;
        }
        /// <summary>
        /// IList<<see cref="MobModel"/>> FromDataTransferObjects(IList<<see cref="BusinessObjects.MobDaten"/>>)
        /// </summary>
        internal static IList<MobModel> FromDataTransferObjects(IList<BusinessObjects.MobDaten> mobdaten)
        {
            if (mobdaten == null)
            {
                return null;
            }
            // A null mobdaten returns before this point, so the loop never sees a null list.
            IList<MobModel> dataObject = new List<MobModel>();
            for (int i = 0; i < mobdaten.Count; i++)
            {
                // Thirteen values are copied, MOB_Daten_ID included. The reverse
                // ToDataTransferObject(MobModel) does not pass that id back.
                MobModel businessObject = new MobModel()
                {
                    MOB_Daten_ID = mobdaten[i].MOB_Daten_ID,
                    AHW_ID=mobdaten[i].AHW_ID,
                    Object_Package_ID=mobdaten[i].Object_Package_ID,
                    Object_ID = mobdaten[i].Object_ID,
                    Object_Typ = mobdaten[i].Object_Typ,
                    Device_Typ = mobdaten[i].Device_Typ,
                    Value = mobdaten[i].Value,
                    ValueName = mobdaten[i].ValueName,
                    Valid = mobdaten[i].Valid,
                    Locale = mobdaten[i].Locale,
                    Measure_Unit = mobdaten[i].Measure_Unit,
                    Object_Storage = mobdaten[i].Object_Storage,
                    Listen_Name = mobdaten[i].Listen_Name
                };
                dataObject.Add(businessObject);
            }
            return dataObject;
        }
        /// <summary>
        /// IList<<see cref="AhwModel"/>> FromDataTransferObjects(IList<<see cref="BusinessObjects.AhwDaten"/>>)
        /// </summary>
        internal static IList<AhwModel> FromDataTransferObjects(IList<BusinessObjects.AhwDaten> ahwDatens)
        {
            if (ahwDatens == null)
            {
                return null;
            }
            IList<AhwModel> dataObject = new List<AhwModel>();
            for (int i = 0; i < ahwDatens.Count; i++)
            {
                // Thirty-eight values are copied by name. They are the same set AhwModel's
                // positional constructor takes, so the two ways of building an AhwModel stay
                // equivalent.
                AhwModel businessObject = new AhwModel()
                {
                    AHW_ID = ahwDatens[i].AHW_ID,
                    FILE_NAME_IDX=ahwDatens[i].FILE_NAME_IDX,
                    FILE_NAME=ahwDatens[i].FILE_NAME,
                    Listen_Name = ahwDatens[i].Listen_Name,
                    NUNR=ahwDatens[i].NUNR, 
                    TITEL=ahwDatens[i].TITEL,
                    NAME=ahwDatens[i].NAME,
                    STRASSE=ahwDatens[i].STRASSE, 
                    ORT=ahwDatens[i].ORT,
                    TELEFON=ahwDatens[i].TELEFON,
                    LAGE=ahwDatens[i].LAGE,
                    RAUM=ahwDatens[i].RAUM,
                    GERAETNR=ahwDatens[i].GERAETNR, 
                    LFDNR=ahwDatens[i].LFDNR,
                    GERAETART=ahwDatens[i].GERAETART, 
                    ABL_VJ=ahwDatens[i].ABL_VJ,
                    SCHAETZKZ=ahwDatens[i].SCHAETZKZ, 
                    FAKTOR=ahwDatens[i].FAKTOR,
                    VNAM=ahwDatens[i].VNAM,
                    ABL_TAG=ahwDatens[i].ABL_TAG,
                    ABL_BEG=ahwDatens[i].ABL_BEG,
                    ABL_END=ahwDatens[i].ABL_END,
                    ANK_DAT=ahwDatens[i].ANK_DAT,
                    GA_1=ahwDatens[i].GA_1, 
                    N_MEMO=ahwDatens[i].N_MEMO,
                    G_MEMO=ahwDatens[i].G_MEMO,
                    ABL_ART=ahwDatens[i].ABL_ART, 
                    GER_NR11=ahwDatens[i].GER_NR11, 
                    G_TYP=ahwDatens[i].G_TYP, 
                    ABR_ID=ahwDatens[i].ABR_ID, 
                    ABL_WERT=ahwDatens[i].ABL_WERT, 
                    VBR_WERT=ahwDatens[i].VBR_WERT,
                    AUSBAU_DAT=ahwDatens[i].AUSBAU_DAT,
                    AUSBAU_STA=ahwDatens[i].AUSBAU_STA,
                    EINBAU_DAT=ahwDatens[i].EINBAU_DAT,
                    EINBAU_STA=ahwDatens[i].EINBAU_STA,
                    Gueltig = ahwDatens[i].Gueltig,
                    Empfangen=ahwDatens[i].Empfangen
                };
                dataObject.Add(businessObject);
            }
            return dataObject;
        }
        /// <summary>
        /// IList<<see cref="MbusValueModel"/>> FromDataTransferObjects(IList<<see cref="BusinessObjects.MbusValue"/>>)
        /// </summary>
        internal static IList<MbusValueModel> FromDataTransferObjects(IList<BusinessObjects.MbusValue> mbusValues)
        {
            if (mbusValues == null)
            {
                return null;
            }
            // One MbusValueModel is built per source element.
            IList<MbusValueModel> dataObject = new List<MbusValueModel>();
            for (int i = 0; i < mbusValues.Count; i++)
            {
                // Five values are copied: the numeric MBUS_VALUE_MAPPING_ID, the string ID and
                // three language names.
                MbusValueModel businessObject = new MbusValueModel()
                {
                    MBUS_VALUE_MAPPING_ID=mbusValues[i].MBUS_VALUE_MAPPING_ID,
                    ID = mbusValues[i].ID,
                    EnglischName = mbusValues[i].EnglischName,
                    GermanName = mbusValues[i].GermanName,
                    FrenchName=mbusValues[i].FrenchName
                };
                dataObject.Add(businessObject);
            }
            return dataObject;
        }
        /// <summary>
        /// IList<<see cref="MobMappingModel"/>> FromDataTransferObjects(IList<<see cref="BusinessObjects.MobMapping"/>>)
        /// </summary>
        internal static IList<MobMappingModel> FromDataTransferObjects(IList<BusinessObjects.MobMapping> mobdaten)
        {
            if (mobdaten == null)
            {
                return null;
            }
            IList<MobMappingModel> dataObject = new List<MobMappingModel>();
            for (int i = 0; i < mobdaten.Count; i++)
            {
                // Fourteen values are copied: the twelve that MobDaten also carries, plus
                // EnglischName and GermanName. No MOB_Daten_ID exists on this type.
                MobMappingModel businessObject = new MobMappingModel()
                {
                    AHW_ID = mobdaten[i].AHW_ID,
                    Object_Package_ID = mobdaten[i].Object_Package_ID,
                    Object_ID = mobdaten[i].Object_ID,
                    Object_Typ = mobdaten[i].Object_Typ,
                    Device_Typ = mobdaten[i].Device_Typ,
                    Value = mobdaten[i].Value,
                    ValueName = mobdaten[i].ValueName,
                    Valid = mobdaten[i].Valid,
                    Locale = mobdaten[i].Locale,
                    Measure_Unit = mobdaten[i].Measure_Unit,
                    Object_Storage = mobdaten[i].Object_Storage,
                    Listen_Name = mobdaten[i].Listen_Name,
                    EnglischName = mobdaten[i].EnglischName,
                    GermanName = mobdaten[i].GermanName
                };
                dataObject.Add(businessObject);
            }
            return dataObject;
        }
        #endregion
        #region Einzel-DTO
        /// <summary>
        /// <see cref="BusinessObjects.PlantDaten"/> ToDataTransferObject(<see cref="PlantModel"/>)
        /// </summary>
        internal static BusinessObjects.PlantDaten ToDataTransferObject(PlantModel plantModel)
        {
            // There is no null check, so a null plantModel throws NullReferenceException on the
            // first property read. Arguments are positional, and several neighbours are int
            // (Nummer, GeraeteIdentifikation, FabrikationsNummer, Version, GeraeteTyp). Swapping
            // two of them would still compile and silently exchange their values.
            return new BusinessObjects.PlantDaten(
                plantModel.PLANT_ID,
                plantModel.FILE_NAME_IDX,
                plantModel.FILE_NAME,
                plantModel.Nummer,
                plantModel.Hersteller,
                plantModel.GeraeteIdentifikation,
                plantModel.FabrikationsNummer,
                plantModel.Version,
                plantModel.GeraeteTyp,
                plantModel.Gueltig,
                plantModel.Empfangen);
        }
        /// <summary>
        /// <see cref="BusinessObjects.AhwDaten"/> ToDataTransferObject(<see cref="AhwModel"/>)
        /// </summary>
        internal static BusinessObjects.AhwDaten ToDataTransferObject(AhwModel ahwModel)
        {
            // These are the thirty-eight values in the same order as AhwModel's own constructor.
            // Many neighbours share a type, for example ABL_BEG and ABL_END are both strings and
            // AUSBAU_STA and EINBAU_STA both doubles, so a misordered pair compiles without error.
            return new BusinessObjects.AhwDaten(
                ahwModel.AHW_ID, 
                ahwModel.FILE_NAME_IDX, 
                ahwModel.FILE_NAME, 
                ahwModel.Listen_Name,
                ahwModel.NUNR, 
                ahwModel.TITEL, 
                ahwModel.NAME, 
                ahwModel.STRASSE, 
                ahwModel.ORT, 
                ahwModel.TELEFON,
                ahwModel.LAGE, 
                ahwModel.RAUM, 
                ahwModel.GERAETNR,
                ahwModel.LFDNR, 
                ahwModel.GERAETART,
                ahwModel.ABL_VJ, 
                ahwModel.SCHAETZKZ, 
                ahwModel.FAKTOR,
                ahwModel.VNAM, 
                ahwModel.ABL_TAG, 
                ahwModel.ABL_BEG,
                ahwModel.ABL_END,
                ahwModel.ANK_DAT, 
                ahwModel.GA_1, 
                ahwModel.N_MEMO, 
                ahwModel.G_MEMO, 
                ahwModel.ABL_ART, 
                ahwModel.GER_NR11, 
                ahwModel.G_TYP, 
                ahwModel.ABR_ID, 
                ahwModel.ABL_WERT, 
                ahwModel.VBR_WERT,
                ahwModel.AUSBAU_DAT, 
                ahwModel.AUSBAU_STA, 
                ahwModel.EINBAU_DAT, 
                ahwModel.EINBAU_STA,
                ahwModel.Gueltig, 
                ahwModel.Empfangen)
                ;
        }
        /// <summary>
        /// <see cref="BusinessObjects.MobDaten"/> ToDataTransferObject(<see cref="MobModel"/>)
        /// </summary>
        internal static BusinessObjects.MobDaten ToDataTransferObject(MobModel mobModel)
        {
            // The twelve values passed start at AHW_ID, so the model's MOB_Daten_ID does not
            // travel into the MobDaten built here.
            return new BusinessObjects.MobDaten(
                mobModel.AHW_ID,
                mobModel.Object_Package_ID,
                mobModel.Object_ID,
                mobModel.Object_Typ,
                mobModel.Device_Typ,
                mobModel.Value,
                mobModel.ValueName,
                mobModel.Valid,
                mobModel.Locale,
                mobModel.Measure_Unit,
                mobModel.Object_Storage,
                mobModel.Listen_Name);
        }
        /// <summary>
        /// <see cref="BusinessObjects.MobDaten"/> ToDataTransferObject(<see cref="BusinessObjects.MobMapping"/>)
        /// </summary>
        internal static BusinessObjects.MobDaten ToDataTransferObject(BusinessObjects.MobMapping mobModel)
        {
            // This turns a transfer-side MobMapping into a MobDaten with the same twelve values as
            // the MobModel overload. The mapping's EnglischName and GermanName are not carried
            // over.
            return new BusinessObjects.MobDaten(
                mobModel.AHW_ID,
                mobModel.Object_Package_ID,
                mobModel.Object_ID,
                mobModel.Object_Typ,
                mobModel.Device_Typ,
                mobModel.Value,
                mobModel.ValueName,
                mobModel.Valid,
                mobModel.Locale,
                mobModel.Measure_Unit,
                mobModel.Object_Storage,
                mobModel.Listen_Name);
        }
        /// <summary>
        /// <see cref="BusinessObjects.MobMapping"/> ToDataTransferObject(<see cref="MobMappingModel"/>)
        /// </summary>
        internal static BusinessObjects.MobMapping ToDataTransferObject(MobMappingModel mobModel)
        {
            // The twelve MobDaten values come first, followed by EnglischName and GermanName as
            // the last two positional arguments.
            return new BusinessObjects.MobMapping(
                mobModel.AHW_ID,
                mobModel.Object_Package_ID,
                mobModel.Object_ID,
                mobModel.Object_Typ,
                mobModel.Device_Typ,
                mobModel.Value,
                mobModel.ValueName,
                mobModel.Valid,
                mobModel.Locale,
                mobModel.Measure_Unit,
                mobModel.Object_Storage,
                mobModel.Listen_Name,
                mobModel.EnglischName,
                mobModel.GermanName);
        }
        #endregion
        #endregion

        #region BO zu DTO
        #region Liste BO
        /// <summary>
        /// IList<<see cref="UsersRolesModel"/>> FromDataTransferObjectsUsersRoles(IList<<see cref="BusinessObjects.UsersRoles"/>>)
        /// </summary>
        internal static IList<UsersRolesModel> FromDataTransferObjectsUsersRoles(IList<BusinessObjects.UsersRoles> users)
        {
            // A null input list gives null, as with the other list mappers.
            if (users == null)
            {
                return null;
            }
            IList<UsersRolesModel> dataObject = new List<UsersRolesModel>();
            for (int i = 0; i < users.Count; i++)
            {
                // Only UserId, Name and RoleName are copied into each UsersRolesModel.
                UsersRolesModel businessObject = new UsersRolesModel()
                {
                    UserId = users[i].UserId,
                    Name = users[i].Name,
                    RoleName = users[i].RoleName
                };
                dataObject.Add(businessObject);
            }
            return dataObject;
        }
        #endregion
        #region Einzel BO
        /// <summary>
        /// <see cref="UserModel"/> FromDataTransferObject(<see cref="BusinessObjects.User"/>)
        /// </summary>
        internal static UserModel FromDataTransferObject(BusinessObjects.User user)
        {
            // The result starts as null, so a null user returns null instead of an empty model.
            // The Role overload below behaves differently.
            UserModel userModel = null;
            if (user != null)
            {
                userModel = new UserModel()
                {
                    UserId = user.UserId,
                    Name = user.Name,
                    Password = user.Password,
                    RoleId = user.RoleId
                };
            }
            return userModel;
        }
        /// <summary>
        /// <see cref="RoleModel"/> FromDataTransferObject(<see cref="BusinessObjects.Role"/>)
        /// </summary>
        internal static RoleModel FromDataTransferObject(BusinessObjects.Role role)
        {
            // A null role returns a fresh RoleModel with default values, not null. Callers
            // therefore get an object from either branch.
            RoleModel roleModel = new RoleModel();
            if (role == null)
            {
                return roleModel;
            }
            roleModel.RoleId = role.RoleId;
            roleModel.RoleName = role.RoleName;
            roleModel.Description = role.Description;
            roleModel.AnwenderLoeschen = role.AnwenderLoeschen;
            roleModel.AnwenderAnlegen = role.AnwenderAnlegen;
            // The names differ across the two sides: Role's PassworAendern feeds the model's
            // PasswordAendern. Renaming either side requires changing this line.
            roleModel.PasswordAendern = role.PassworAendern;
            roleModel.Benutzerverwaltung = role.Benutzerverwaltung;
            roleModel.Auslesung = role.Auslesung;
            roleModel.DatenExport = role.DatenExport;
            // Role's EinstellungAendern feeds the model's shorter EinstAendern.
            roleModel.EinstAendern = role.EinstellungAendern;
            roleModel.Protokol = role.Protokol;
            return roleModel;
        }
        /// <summary>
        /// <see cref="BusinessObjects.User"/> ToDataTransferObject(<see cref="UserModel"/>)
        /// </summary>
        internal static BusinessObjects.User ToDataTransferObject(UserModel userModel)
        {
            // Four positional values are passed and there is no null check. A null userModel
            // throws NullReferenceException.
            return new BusinessObjects.User(
                   userModel.UserId,
                   userModel.Name,
                   userModel.Password,
                   userModel.RoleId
                   );
        }
        /// <summary>
        /// <see cref="UserRoleModel"/> FromDataTransferObject(<see cref="BusinessObjects.CurrentUserRole"/>)
        /// </summary>
        internal static UserRoleModel FromDataTransferObject(BusinessObjects.CurrentUserRole currentUserRole)
        {
            // Fourteen positional values are passed and there is no null check. PassworAendern and
            // EinstellungAendern fill the model constructor's ninth and thirteenth slots.
            return new UserRoleModel(currentUserRole.UserId,
                  currentUserRole.Name,
                  currentUserRole.Password,
                  currentUserRole.RoleId,
                  currentUserRole.RoleName,
                  currentUserRole.Description,
                  currentUserRole.AnwenderLoeschen,
                  currentUserRole.AnwenderAnlegen,
                  currentUserRole.PassworAendern,
                  currentUserRole.Benutzerverwaltung,
                  currentUserRole.Auslesung,
                  currentUserRole.DatenExport,
                  currentUserRole.EinstellungAendern,
                  currentUserRole.Protokol);
        }
        /// <summary>
        /// <see cref="BusinessObjects.CurrentUserRole"/> ToDataTransferObject(<see cref="UserRoleModel"/>)
        /// </summary>
        internal static BusinessObjects.CurrentUserRole ToDataTransferObject(UserRoleModel currentUser)
        {
            // This is the reverse of the method above. The model's PasswordAendern and
            // EinstAendern go back into the ninth and thirteenth positions of the CurrentUserRole
            // constructor.
            return new BusinessObjects.CurrentUserRole(
                  currentUser.UserId,
                  currentUser.Name,
                  currentUser.Password,
                  currentUser.RoleId,
                  currentUser.RoleName,
                  currentUser.Description,
                  currentUser.AnwenderLoeschen,
                  currentUser.AnwenderAnlegen,
                  currentUser.PasswordAendern,
                  currentUser.Benutzerverwaltung,
                  currentUser.Auslesung,
                  currentUser.DatenExport,
                  currentUser.EinstAendern,
                  currentUser.Protokol);
        }
        /// <summary>
        /// <see cref="DevicePackageModel"/> FromDataTransferObject(<see cref="BusinessObjects.DevicePackage"/>)
        /// </summary>
        internal static DevicePackageModel FromDataTransferObject(BusinessObjects.DevicePackage devicePackage)
        {
            DevicePackageModel devicePackageModel = null;
            // A null devicePackage gives null. Otherwise the whole transfer object goes to the
            // DevicePackageModel constructor, and this mapper copies no fields for it.
            if (devicePackage != null)
            {
                devicePackageModel = new DevicePackageModel(devicePackage);
            }
            return devicePackageModel;
        }

        /// <summary>
        /// This fills a list the caller already owns instead of creating one. CopyFrom runs only
        /// for a non-null dList, and the same instance passed in is returned in both cases. A null
        /// devicePackageModelList with a non-null dList throws NullReferenceException.
        /// </summary>
        internal static DevicePackageModelList FromDataTransferObjects(BusinessObjects.DevicePackageList dList, ref DevicePackageModelList devicePackageModelList)
        {
            if(dList != null)
            {
                devicePackageModelList.CopyFrom(dList);
            }
            return devicePackageModelList;
        }
        /// <summary>
        /// IList<<see cref="RawDataModel"/>> FromDataTransferObjects(IList<<see cref="BusinessObjects.RawDaten"/>>)
        /// </summary>
        internal static IList<RawDataModel> FromDataTransferObjects(IList<BusinessObjects.RawDaten> rawDatens)
        {
            // A null input list gives null, while an empty one gives an empty list.
            if (rawDatens == null)
            {
                return null;
            }
            IList<RawDataModel> dataObject = new List<RawDataModel>();
            for (int i = 0; i < rawDatens.Count; i++)
            {
                // The transfer side's TimeStamp is stored in the model's TimStamp. Rawdatenid,
                // Objectpackageid and Daten keep their names.
                RawDataModel businessObject = new RawDataModel()
                {
                    Rawdatenid = rawDatens[i].Rawdatenid,
                    Objectpackageid=rawDatens[i].Objectpackageid,
                    TimStamp=rawDatens[i].TimeStamp,
                    Daten=rawDatens[i].Daten
                };
                dataObject.Add(businessObject);
            }
            return dataObject;
        }
        /// <summary>
        /// <see cref="BusinessObjects.RawDaten"/> ToDataTransferObject(<see cref="RawDataModel"/>)
        /// </summary>
        internal static BusinessObjects.RawDaten ToDataTransferObject(RawDataModel rawDataModel)
        {
            // Four positional values are passed, with TimStamp in the timestamp slot. There is no
            // null check on rawDataModel.
            return new BusinessObjects.RawDaten(
                rawDataModel.Rawdatenid,
                rawDataModel.Objectpackageid,
                rawDataModel.TimStamp,
                rawDataModel.Daten);
        }
        #endregion
        #endregion
    }
}
