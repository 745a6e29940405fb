/*
 * Extends MaterialFileModel with a path, a delete flag and a referenced file id, and gives every
 * new instance a fresh random MaterialFileId.
 */
using System;

public sealed class MaterialFile2 : MaterialFileModel {
    string path { get; set; }

    public MaterialFile2() {
        this.MaterialFileId = System.Guid.NewGuid();
    }

    public string GetPath() {
        return this.path;
    }

    public void SetPath(string value) {
        this.path = value;
    }

    public bool IsDelete { get; set; }

    public System.Guid ReferenceFileId { get; set; }
}
