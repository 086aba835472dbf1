namespace Meldanix
{
}
