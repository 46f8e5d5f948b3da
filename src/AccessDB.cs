using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

/// <summary>
/// This class is used to reach the LIMS database through its dbManager
/// </summary>
public class AccessDB
{
    /// <summary>
    /// Each AccessDB builds its own DBManager from the dbLIMSConnString entry. If that entry is
    /// absent, ToString on the null lookup throws while the object is being constructed.
    /// </summary>
    public DBManager dbManager = new DBManager(ConfigurationManager.ConnectionStrings["dbLIMSConnString"].ToString());
}

/// <summary>
/// This class is used to call the stored procedures and queries of the LIMS database
/// </summary>
public class DBManager : IDisposable
{
    private string strConnString;
    private MySqlConnection connection;
    private MySqlParameter[] parameters;

    public DBManager(string connString)
    {
        strConnString = connString;
    }

    public MySqlParameter[] Parameters
    {
        get { return parameters; }
    }

    public MySqlDataReader DataReader { get; private set; }

    /// <summary>
    /// The connection is made on first use and then kept. Close leaves it for reuse, and after
    /// Dispose the next Open makes a new one.
    /// </summary>
    public void Open()
    {
        if (connection == null)
        {
            connection = new MySqlConnection(strConnString);
        }
        if (connection.State != ConnectionState.Open)
        {
            connection.Open();
        }
    }

    public void Close()
    {
        if (DataReader != null)
        {
            DataReader.Close();
            DataReader = null;
        }
        if (connection != null)
        {
            connection.Close();
        }
    }

    public void Dispose()
    {
        Close();
        if (connection != null)
        {
            connection.Dispose();
            connection = null;
        }
    }

    public void CreateParameters(int count)
    {
        // Parameters stay set after a command runs, so every later command gets the same array
        // until CreateParameters is called again. Indexes run from 0 to count - 1.
        parameters = new MySqlParameter[count];
    }

    public void AddParameters(int index, string name, object value)
    {
        parameters[index] = new MySqlParameter(name, value);
    }

    public void AddParameters(int index, string name, object value, ParameterDirection direction)
    {
        AddParameters(index, name, value);
        parameters[index].Direction = direction;
    }

    public void AddParameters(int index, string name, object value, ParameterDirection direction, int size)
    {
        AddParameters(index, name, value, direction);
        parameters[index].Size = size;
    }

    private MySqlCommand CreateCommand(CommandType commandType, string commandText)
    {
        MySqlCommand command = new MySqlCommand(commandText, connection);
        command.CommandType = commandType;
        command.Parameters.AddRange(parameters);
        return command;
    }

    /// <summary>
    /// A data adapter opens and closes a closed connection itself, so this method works without
    /// Open. The other Execute methods need Open first.
    /// </summary>
    public DataSet ExecuteDataSet(CommandType commandType, string commandText)
    {
        DataSet ds = new DataSet();
        using (MySqlCommand command = CreateCommand(commandType, commandText))
        using (MySqlDataAdapter da = new MySqlDataAdapter(command))
        {
            da.Fill(ds);
        }
        return ds;
    }

    public int ExecuteNonQuery(CommandType commandType, string commandText)
    {
        using (MySqlCommand command = CreateCommand(commandType, commandText))
        {
            return command.ExecuteNonQuery();
        }
    }

    public object ExecuteScalar(CommandType commandType, string commandText)
    {
        using (MySqlCommand command = CreateCommand(commandType, commandText))
        {
            return command.ExecuteScalar();
        }
    }

    /// <summary>
    /// The reader is kept in DataReader so that Close can end it. Until then it holds the
    /// connection, and this command is not disposed.
    /// </summary>
    public MySqlDataReader ExecuteReader(CommandType commandType, string commandText)
    {
        MySqlCommand command = CreateCommand(commandType, commandText);
        DataReader = command.ExecuteReader();
        return DataReader;
    }
}
