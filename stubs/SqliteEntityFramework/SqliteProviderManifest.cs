// Stand-in for SQL Server (see SqliteProviderServices.cs): the store types that the program's Song
// table and EF's own __MigrationHistory table use, kept in SQLite.
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Xml;

namespace SqliteEntityFramework
{
    public class SqliteProviderManifest : DbXmlEnabledProviderManifest
    {
        private const string Types =
            "<ProviderManifest Namespace='SQLite' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>" +
            "<Type Name='int' PrimitiveTypeKind='Int32' />" +
            "<Type Name='bit' PrimitiveTypeKind='Boolean' />" +
            "<Type Name='nvarchar' PrimitiveTypeKind='String'><FacetDescriptions>" +
            "<MaxLength Minimum='1' Maximum='2147483647' DefaultValue='2147483647' Constant='false' />" +
            "<Unicode DefaultValue='true' Constant='true' /><FixedLength DefaultValue='false' Constant='true' />" +
            "</FacetDescriptions></Type>" +
            "<Type Name='blob' PrimitiveTypeKind='Binary'><FacetDescriptions>" +
            "<MaxLength Minimum='1' Maximum='2147483647' DefaultValue='2147483647' Constant='false' />" +
            "<FixedLength DefaultValue='false' Constant='true' />" +
            "</FacetDescriptions></Type>" +
            "</Types></ProviderManifest>";

        public SqliteProviderManifest() : base(XmlReader.Create(new StringReader(Types)))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return TypeUsage.CreateDefaultTypeUsage(
                PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        /// <summary>
        /// Only Int32, Boolean, String and Binary have a store type here. Any other kind, such as
        /// DateTime or Decimal, throws NotSupportedException, whereas SQL Server's manifest maps
        /// them.
        /// </summary>
        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            switch (((PrimitiveType)edmType.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int32: return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["int"]);
                case PrimitiveTypeKind.Boolean: return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["bit"]);
                case PrimitiveTypeKind.String: return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["nvarchar"]);
                case PrimitiveTypeKind.Binary: return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["blob"]);
                default: throw new System.NotSupportedException(edmType.EdmType.Name);
            }
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            return null;
        }
    }
}
