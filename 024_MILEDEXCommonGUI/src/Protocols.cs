/*
 * Protocol choices; Both (3) equals XML | ASTM numerically, though no Flags attribute is declared.
 */
namespace MILEDEX.Common.GUI
{
    public enum Protocols { 
        None = 0, 
        XML = 1, 
        ASTM = 2, 
        Both = 3, 
        MiledexExt = 4 }
}
