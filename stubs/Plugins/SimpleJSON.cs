// Stand-in for the SimpleJSON library: the game imports its namespace but calls nothing in it.
namespace SimpleJSON
{
}
