-- The gerenciamento schema: run by InicializarBelvevikDb as the super user on belvevik_admin_db.
-- Safe to run again. The functions run as their owner (SECURITY DEFINER), so the admin user, which
-- is no super user, can create and change users through them; nobody else may call them.

CREATE SCHEMA IF NOT EXISTS gerenciamento;

CREATE OR REPLACE FUNCTION gerenciamento.criar_usuario_administrador(p_usuario name, p_senha text, p_schema_gerenciamento name)
RETURNS void LANGUAGE plpgsql SECURITY DEFINER AS $$
BEGIN
    -- CREATEROLE lets the admin grant db_owners to the support user.
    EXECUTE format('CREATE ROLE %I WITH LOGIN NOSUPERUSER NOCREATEDB CREATEROLE INHERIT PASSWORD %L', p_usuario, p_senha);
    EXECUTE format('GRANT USAGE ON SCHEMA %I TO %I', p_schema_gerenciamento, p_usuario);
    EXECUTE format('GRANT EXECUTE ON ALL FUNCTIONS IN SCHEMA %I TO %I', p_schema_gerenciamento, p_usuario);
END;
$$;

CREATE OR REPLACE FUNCTION gerenciamento.criar_usuario_aplicacao(p_usuario name, p_senha text)
RETURNS void LANGUAGE plpgsql SECURITY DEFINER AS $$
BEGIN
    EXECUTE format('CREATE ROLE %I WITH LOGIN NOSUPERUSER NOCREATEDB NOCREATEROLE INHERIT PASSWORD %L', p_usuario, p_senha);
END;
$$;

CREATE OR REPLACE FUNCTION gerenciamento.criar_usuario_suporte(p_usuario name, p_senha text, p_valido_ate timestamp)
RETURNS void LANGUAGE plpgsql SECURITY DEFINER AS $$
BEGIN
    EXECUTE format('CREATE ROLE %I WITH LOGIN NOSUPERUSER NOCREATEDB NOCREATEROLE INHERIT PASSWORD %L VALID UNTIL %L', p_usuario, p_senha, p_valido_ate);
END;
$$;

-- A NULL p_valido_ate leaves the user with no time limit.
CREATE OR REPLACE FUNCTION gerenciamento.alterar_usuario(p_usuario name, p_senha text, p_valido_ate timestamp)
RETURNS void LANGUAGE plpgsql SECURITY DEFINER AS $$
BEGIN
    IF EXISTS (SELECT null FROM pg_roles WHERE rolname = p_usuario AND rolsuper) THEN
        RAISE EXCEPTION 'O usuário % é super usuário.', p_usuario;
    END IF;

    EXECUTE format('ALTER ROLE %I WITH PASSWORD %L VALID UNTIL %L', p_usuario, p_senha, coalesce(p_valido_ate::text, 'infinity'));
END;
$$;

REVOKE ALL ON FUNCTION gerenciamento.criar_usuario_administrador(name, text, name) FROM PUBLIC;
REVOKE ALL ON FUNCTION gerenciamento.criar_usuario_aplicacao(name, text) FROM PUBLIC;
REVOKE ALL ON FUNCTION gerenciamento.criar_usuario_suporte(name, text, timestamp) FROM PUBLIC;
REVOKE ALL ON FUNCTION gerenciamento.alterar_usuario(name, text, timestamp) FROM PUBLIC;
