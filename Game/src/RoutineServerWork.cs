/*
 * Registers the routine-job command with its result type. It then sends that command, with no
 * fields set, to the game server, and the caller's callback receives the reply.
 */
using UnityEngine;
using Dravalix.MWKShareLib;

public class RoutineServerWork : BaseServerWork<RoutineServerWork>
{
	public RoutineServerWork():base()
    {
    }

	protected override void Initialize()
	{
    }

    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(RoutineJobCommand), typeof(RoutineJobResult));
    }

    public void RoutineJob(ServerResultData.ServerResultCallback callback)
    {
        RoutineJobCommand cmd = new RoutineJobCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
