// Stand-in for the GameDataEditor Unity asset: only its namespace is imported by src, nothing of it is used.
namespace GameDataEditor { }
