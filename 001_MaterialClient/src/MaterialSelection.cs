/*
 * Gathers what one selected material carries: an id and an index, its category and parent category
 * view models, the Material with its MaterialDetail, an et target, a list of h, and start and end
 * offsets. Every member is a plain get and set pair with no checks, so callers set each part
 * themselves.
 */
using MaterialClient.Models;
using MaterialClient.ViewModels;
using System;
using System.Collections.Generic;

public sealed class MaterialSelection {
    Guid id { get; set; }

    int index { get; set; }

    /// <summary>
    /// Both category fields start as null, and the parent is stored on its own rather than worked
    /// out from the category.
    /// </summary>
    MaterialCategoryViewModel category { get; set; }

    MaterialCategoryViewModel parentCategory { get; set; }

    Material material { get; set; }

    MaterialDetail source { get; set; }

    et target { get; set; }

    /// <summary>
    /// The list is null until SetTags is called. The getter returns the stored list itself, so
    /// changes made through it are seen by every code path that holds this selection.
    /// </summary>
    System.Collections.Generic.List<h> tags { get; set; }

    /// <summary>
    /// Both offsets are long and start at 0. Nothing here requires the start to be no greater than
    /// the end.
    /// </summary>
    long startOffset { get; set; }

    long endOffset { get; set; }

    public MaterialSelection() {
    }

    public System.Guid GetId() {
        return this.id;
    }

    public void SetId(System.Guid value) {
        this.id = value;
    }

    public int GetIndex() {
        return this.index;
    }

    public void SetIndex(int value) {
        this.index = value;
    }

    public MaterialCategoryViewModel GetCategory() {
        return this.category;
    }

    public void SetCategory(MaterialCategoryViewModel value) {
        this.category = value;
    }

    public MaterialCategoryViewModel GetParentCategory() {
        return this.parentCategory;
    }

    public void SetParentCategory(MaterialCategoryViewModel value) {
        this.parentCategory = value;
    }

    public Material GetMaterial() {
        return this.material;
    }

    public void SetMaterial(Material value) {
        this.material = value;
    }

    public MaterialDetail GetSource() {
        return this.source;
    }

    public void SetSource(MaterialDetail value) {
        this.source = value;
    }

    public et GetTarget() {
        return this.target;
    }

    public void SetTarget(et value) {
        this.target = value;
    }

    public System.Collections.Generic.List<h> GetTags() {
        return this.tags;
    }

    public void SetTags(System.Collections.Generic.List<h> value) {
        this.tags = value;
    }

    public long GetStartOffset() {
        return this.startOffset;
    }

    public void SetStartOffset(long value) {
        this.startOffset = value;
    }

    public long GetEndOffset() {
        return this.endOffset;
    }

    public void SetEndOffset(long value) {
        this.endOffset = value;
    }
}
