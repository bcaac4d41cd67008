/// <summary>
/// 表格行：按列名逐格赋值
/// </summary>
public interface IReader
{
    string this[string label] { set; }
}
