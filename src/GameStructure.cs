// The namespace that WaveResolver and MPGenerator import; the level and wave structures themselves are global.
namespace GameStructure
{
}
