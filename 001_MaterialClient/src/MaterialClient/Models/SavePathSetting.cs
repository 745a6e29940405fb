/*
 * Holds a user's save path for a category and material in the "SavePathSetting" table, keyed for
 * both mapping layers. Each new instance gets its own Id.
 */
using BrineNix.Material.Tools;

namespace MaterialClient.Models
{
    [Table("SavePathSetting")]
    public class SavePathSetting
    {
        public SavePathSetting()
        {
            this.Id = System.Guid.NewGuid();
        }

        [PrimaryKey]
        [SQLite.PrimaryKey]
        public System.Guid Id { get; set; }

        public System.Guid UserId { get; set; }

        public System.Guid CategoryId { get; set; }

        public string CategoryName { get; set; }

        public string SavePath { get; set; }

        public System.Guid MaterialId { get; set; }
    }
}
