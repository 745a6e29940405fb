/*
 * Pairs a member's Guid with a MemberMaterialFrom value through get and set methods. A new
 * instance holds Guid.Empty and the default of that type.
 */
using System;

public sealed class MaterialMembership {
    Guid memberId { get; set; }

    MaterialClient.Net.MemberMaterialFrom source { get; set; }

    public MaterialMembership() {
    }

    public Guid GetMemberId() {
        return this.memberId;
    }

    public void SetMemberId(Guid value) {
        this.memberId = value;
    }

    public MaterialClient.Net.MemberMaterialFrom GetSource() {
        return this.source;
    }

    public void SetSource(MaterialClient.Net.MemberMaterialFrom value) {
        this.source = value;
    }
}
