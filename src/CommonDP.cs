// CommonDP: the namespace that frmMain_BIZ imports with `using CommonDP;`. Nothing in it is
// called, so it holds no member.
namespace CommonDP {
}
