namespace EduUtils.Data
{
}
