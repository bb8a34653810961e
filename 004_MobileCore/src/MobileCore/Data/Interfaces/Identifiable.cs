/*
 * Small capability interfaces for models: a nullable SQL row id, a name, a string id with its user
 * id and update time, an archived flag, and a selection state.
 */
using System;

namespace MobileCore.Data.Interfaces {
    public interface ISqlModel {
        Int32? SqlId { get; set; }
    }
    public interface INameable {
        string Name { get; set; }
    }

    public interface IBaseModel {
        String Id { get; set; }
        String UserID { get; set; }
        DateTime? Updated { get; set; }
    }
    public interface IArchivable {
        Boolean Archived { get; set; }
    }
    public interface ISelectable {
        SelectionState Selection { get; set; }
    }
}
